using RalnoVan.ReportBuilder.Enum;

namespace RalnoVan.ReportBuilder
{
    public partial class CustomTextBlock
    {
        public string ItsHeaderText => ItsTitle;

        public string Title => ItsTitle;

        /// <summary>
        /// A block the user saved is custom text.
        /// </summary>
        public TextPanelType ItsTextPanelType => TextPanelType.CustomText;
    }
}
