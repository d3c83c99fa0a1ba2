namespace RalnoVan.ReportBuilder.View
{
	/// <summary>
	/// The editor's text by the names the property dialogs read and write it.
	/// </summary>
	public partial class PropertiesRichTextBox
	{
		public string Html
		{
			get { return HtmlText; }
			set
			{
				TextBoxRichText.Clear();
				TextBoxRichText.AddHTML(value ?? string.Empty);
			}
		}

		public string Rtf
		{
			get { return RtfText; }
			set { TextBoxRichText.Rtf = value; }
		}

		/// <summary>
		/// The text without its formatting, as a block's description holds it.
		/// </summary>
		public string CleanRtf
		{
			get { return PlainText; }
			set { TextBoxRichText.Text = value ?? string.Empty; }
		}
	}
}
