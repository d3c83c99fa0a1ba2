using RalnoVan.ReportBuilder.ViewModel;

namespace RalnoVan.ReportBuilder
{
    public static class WorkArea
    {
        /// <summary>
        /// Fills a customized text block from the custom block it was made from; a block made from none keeps its text.
        /// </summary>
        public static void InitializeTextBox(TextReportBlockViewModel block)
        {
            CustomTextBlock custom = block.ItsCustomTextBlock;
            if (custom == null)
                return;

            block.HeaderText = custom.ItsHeaderText;
            block.Text = block.ItsPlainTextDescription = custom.ItsDescription;
        }
    }
}
