using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using RalnoVan.ReportBuilder.Enum;
using RalnoVan.ReportBuilder.View;
using RalnoVan.ReportBuilder.ViewModel;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The report text editor's box (HtmlRichTextBox, inside PropertiesRichTextBox and the text blocks):
	/// a block's stored HTML description goes in with AddHTML and comes back out with GetHtml. And the blocks'
	/// property dialogs (text, title page, image), as the block's edit button opens them.
	/// </summary>
	public class ReportTextEditorTests
	{
		/// <remarks>
		/// One line only: Mono's RichTextBox shifts formatting by one character per earlier line break and
		/// ignores SelectionCharOffset (sup/sub), so those parts of the format are not checked here.
		/// </remarks>
		[Fact]
		public void DescriptionRoundTripsThroughTheEditor()
		{
			using (HtmlRichTextBox box = new HtmlRichTextBox())
			{
				box.AddHTML("Microwave <strong>on ch 9</strong> &amp; <em>5 GHz</em>");

				Assert.False(box.IsUpdating);
				Assert.Equal("Microwave on ch 9 & 5 GHz", box.Text);
				Assert.Equal("Microwave <b>on ch 9</b> &amp; <i>5 GHz</i>", box.GetHtml());
			}
		}

		[Fact]
		public void UnknownTagsAreDroppedAndTextIsEncoded()
		{
			using (HtmlRichTextBox box = new HtmlRichTextBox())
			{
				box.AddHTML("<span class=\"x\">a &lt; b</span><script>c</script>");

				Assert.Equal("a < bc", box.Text);
				Assert.Equal("a &lt; bc", box.GetHtml());
			}
		}

		[Fact]
		public void NarrowedPictureIsKeptWhenTheTextDialogIsSaved()
		{
			Assert.NotNull(ProgramKernel.Kernel);
			var block = new TextReportBlockViewModel(TextPanelType.Comments) { Description = "Site <img src=\"a.png\" width=\"110\">" };
			using (var dialog = new TextProperties(block))
			{
				Click(dialog, "btnDecreaseWidth");
				// The dialog's OK button (it carries DialogResult.OK and saves).
				Click(dialog, "btnCancel");
			}

			Assert.Equal("Site <img src=\"a.png\" width=\"100\">", block.Description);
		}

		[Fact]
		public void AFileThatIsNoImageKeepsTheBlocksPictureWhenADialogIsSaved()
		{
			Assert.NotNull(ProgramKernel.Kernel);
			string path = Path.GetTempFileName();
			File.WriteAllText(path, "not an image");
			var logo = new Bitmap(4, 4);
			var titlePage = new TitlePageReportBlockViewModel { ItsLogo = logo };
			using (var dialog = new TitlePageProperties(titlePage))
			{
				SetText(dialog, "titleTextBox", "Site survey");
				SetText(dialog, "logoPathTextBox", path);
				Click(dialog, "okButton");
			}
			var picture = new Bitmap(4, 4);
			var imageBlock = new ImageReportBlockViewModel { Image = picture, Description = string.Empty };
			using (var dialog = new ImageBlockProperties(imageBlock))
			{
				SetText(dialog, "m_imgfile", path);
				Click(dialog, "m_okbtn");
			}
			File.Delete(path);

			Assert.Equal("Site survey", titlePage.ItsTitle);
			Assert.Same(logo, titlePage.ItsLogo);
			Assert.Same(picture, imageBlock.Image);
		}

		private static void SetText(Form dialog, string name, string text)
		{
			((TextBox)dialog.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = text;
		}

		private static void Click(Form dialog, string name)
		{
			var button = (Button)dialog.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
			typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });
		}
	}
}
