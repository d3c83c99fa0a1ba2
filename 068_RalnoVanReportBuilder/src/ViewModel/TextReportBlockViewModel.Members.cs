using RalnoVan.Cloud.Sdk.Enum;
using RalnoVan.ReportBuilder.Enum;
using RalnoVan.ReportBuilder.Extension;
using RalnoVan.ReportBuilder.Implementation;
using RalnoVan.ReportBuilder.Interface;

namespace RalnoVan.ReportBuilder.ViewModel
{
    public sealed partial class TextReportBlockViewModel
    {
        public ReportBlockTypeEnum ItsBlockType => ReportBlockTypeEnum.Text;

        public TextPanelType GetTextPanelType()
        {
            return ItsTextPanelType;
        }

        /// <summary>
        /// The block's title and text as the custom block store reads them.
        /// </summary>
        public TextField ItsTitleLabel => new TextField(Title);

        public TextField ItsDescriptionTextBox => new TextField(Description);

        /// <summary>
        /// A piece of the block's text.
        /// </summary>
        public sealed class TextField
        {
            public TextField(string text)
            {
                ItsText = text;
            }

            public string ItsText { get; }
        }

        /// <summary>
        /// The view the block's text was taken from (looked up by its base name), or null for a block the user wrote.
        /// </summary>
        public IReportable GetParent()
        {
            IReportable parent;
            return BaseName != null && GlobalSttgReportableDict.graphDict.TryGetValue(BaseName, out parent) ? parent : null;
        }

        /// <summary>
        /// The spectrum analyzer's overview text is the one analyzer sample; every other panel is none.
        /// </summary>
        public ReportSampleEnum CategoryType =>
            ItsTextPanelType == TextPanelType.SpectrumAnalyzerOverview ? ReportSampleEnum.Analyzer : ReportSampleEnum.None;

        /// <summary>
        /// The block's text with its pictures one step wider (the text is not changed).
        /// </summary>
        public string IncreaseImageWidth()
        {
            return (Description ?? string.Empty).IncreaseImageWidth();
        }

        /// <summary>
        /// Puts the block's pictures back one step narrower into its text.
        /// </summary>
        public void InsertPictureRepository()
        {
            Description = (Description ?? string.Empty).DecreaseImageWidth();
        }
    }
}
