/*
 * Hosts an HtmlRichTextBox under a formatting toolbar and exposes its content as HTML, plain text
 * or RTF. Each toolbar handler changes the current selection (font style, alignment, script
 * position, font or color) and most then call UpdateToolbar, which sets every toggle button's
 * Checked state from the selection. Selection changes also enable Cut and Copy only while text is
 * selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Diagnostics;

namespace RalnoVan.ReportBuilder.View
{
	public partial class PropertiesRichTextBox : UserControl
	{
		public string HtmlText
		{
			get { return TextBoxRichText.GetHtml(); }
		}

		public string PlainText
		{
			get { return TextBoxRichText.Text; }
		}

		public string RtfText
		{
			get { return TextBoxRichText.Rtf; }
		}

		public PropertiesRichTextBox()
		{
			InitializeComponent();
		}

		public void Clear()
		{
			TextBoxRichText.Clear();
		}

		/// <summary>
		/// XOR flips just the requested flag and keeps the others, e.g. Bold|Italic ^ Bold gives
		/// Italic. A null SelectionFont (a selection spanning several fonts) leaves the text
		/// unchanged, but the toolbar is still refreshed.
		/// </summary>
		private void ToggleSelectionStyle(FontStyle style)
		{
			if (TextBoxRichText.SelectionFont != null)
			{
				TextBoxRichText.SelectionFont = new Font(TextBoxRichText.SelectionFont, TextBoxRichText.SelectionFont.Style ^ style);
			}
			UpdateToolbar();
		}

		private void BoldBtn_Click(object sender, EventArgs e)
		{
			ToggleSelectionStyle(FontStyle.Bold);
		}

		private void ItalicBtn_Click(object sender, EventArgs e)
		{
			ToggleSelectionStyle(FontStyle.Italic);
		}

		private void UnderlineBtn_Click(object sender, EventArgs e)
		{
			ToggleSelectionStyle(FontStyle.Underline);
		}

		private void StrikeoutBtn_Click(object sender, EventArgs e)
		{
			ToggleSelectionStyle(FontStyle.Strikeout);
		}

		private void LeftAlignBtn_Click(object sender, EventArgs e)
		{
			TextBoxRichText.SelectionAlignment = HorizontalAlignment.Left;
			UpdateToolbar();
		}

		private void CenterAlignBtn_Click(object sender, EventArgs e)
		{
			TextBoxRichText.SelectionAlignment = HorizontalAlignment.Center;
			UpdateToolbar();
		}

		private void RightAlignBtn_Click(object sender, EventArgs e)
		{
			TextBoxRichText.SelectionAlignment = HorizontalAlignment.Right;
			UpdateToolbar();
		}

		/// <summary>
		/// Does nothing on an empty selection; the button is also disabled in that case by the
		/// SelectionChanged handler.
		/// </summary>
		private void CutBtn_Click(object sender, EventArgs e)
		{
			if (TextBoxRichText.SelectionLength > 0)
			{
				TextBoxRichText.Cut();
			}
		}

		private void CopyBtn_Click(object sender, EventArgs e)
		{
			if (TextBoxRichText.SelectionLength > 0)
			{
				TextBoxRichText.Copy();
			}
		}

		/// <summary>
		/// Pastes only when the clipboard offers the Text format; other formats are ignored.
		/// </summary>
		private void PasteBtn_Click(object sender, EventArgs e)
		{
			if (Clipboard.GetDataObject().GetDataPresent(DataFormats.Text))
			{
				TextBoxRichText.Paste();
			}
		}

		/// <summary>
		/// Superscript and subscript are kept mutually exclusive: switching one on clears the
		/// other, and clicking an active one only switches it off.
		/// </summary>
		private void SupBtn_Click(object sender, EventArgs e)
		{
			if (TextBoxRichText.SelectionSuperscript)
			{
				TextBoxRichText.SelectionSuperscript = false;
			}
			else
			{
				TextBoxRichText.SelectionSuperscript = true;
				TextBoxRichText.SelectionSubscript = false;
			}
			UpdateToolbar();
		}

		private void SubBtn_Click(object sender, EventArgs e)
		{
			if (TextBoxRichText.SelectionSubscript)
			{
				TextBoxRichText.SelectionSubscript = false;
			}
			else
			{
				TextBoxRichText.SelectionSubscript = true;
				TextBoxRichText.SelectionSuperscript = false;
			}
			UpdateToolbar();
		}

		/// <summary>
		/// The dialog starts from the selection's font, or the control's font when the selection
		/// has mixed fonts. On OK the choice goes to the selection, or to the whole control in the
		/// mixed case. Any exception is logged and reported instead of propagating.
		/// </summary>
		private void SelectFontBtn_Click(object sender, EventArgs e)
		{
			Font font = TextBoxRichText.SelectionFont;
			if (font == null)
			{
				font = TextBoxRichText.Font;
			}
			FontDialog.Font = font;
			try
			{
				if (FontDialog.ShowDialog() == DialogResult.OK)
				{
					if (TextBoxRichText.SelectionFont != null)
					{
						TextBoxRichText.SelectionFont = FontDialog.Font;
					}
					else
					{
						TextBoxRichText.Font = FontDialog.Font;
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex.ToString(), ex);
				MessageBox.Show(this, "The selected font could not be applied.", "Font", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}
		}

		/// <summary>
		/// The dialog opens preset to the selection's current color; Cancel leaves the text
		/// unchanged.
		/// </summary>
		private void SelectFontColorBtn_Click(object sender, EventArgs e)
		{
			ColorDialog.Color = TextBoxRichText.SelectionColor;
			if (ColorDialog.ShowDialog() == DialogResult.OK)
			{
				TextBoxRichText.SelectionColor = ColorDialog.Color;
			}
		}

		private void TextBoxRichText_SelectionChanged(object sender, EventArgs e)
		{
			CopyButton.Enabled = TextBoxRichText.SelectionLength > 0;
			CutButton.Enabled = TextBoxRichText.SelectionLength > 0;
			// The Cut and Copy states are updated even while IsUpdating is true; only the toolbar
			// refresh is skipped.
			if (!TextBoxRichText.IsUpdating)
			{
				UpdateToolbar();
			}
		}

		/// <summary>
		/// With a mixed-font selection the style buttons reflect the control's base font.
		/// HorizontalAlignment has only these three values, so exactly one alignment button ends up
		/// checked.
		/// </summary>
		private void UpdateToolbar()
		{
			Font font = TextBoxRichText.SelectionFont;
			if (font == null)
			{
				font = TextBoxRichText.Font;
			}
			BoldButton.Checked = font.Bold;
			ItalicButton.Checked = font.Italic;
			UnderlineButton.Checked = font.Underline;
			StrikeoutButton.Checked = font.Strikeout;
			LeftAlignButton.Checked = TextBoxRichText.SelectionAlignment == HorizontalAlignment.Left;
			CenterAlignButton.Checked = TextBoxRichText.SelectionAlignment == HorizontalAlignment.Center;
			RightAlignButton.Checked = TextBoxRichText.SelectionAlignment == HorizontalAlignment.Right;
			SupButton.Checked = TextBoxRichText.SelectionSuperscript;
			SubButton.Checked = TextBoxRichText.SelectionSubscript;
		}
	}
}
