using RalnoVan.ReportBuilder.Enum;

namespace RalnoVan.ReportBuilder.ViewModel
{
    public sealed partial class TextReportBlockViewModel
    {
        public ReportBlockTypeEnum ItsBlockType => ReportBlockTypeEnum.Text;

        public TextPanelType GetTextPanelType()
        {
            return ItsTextPanelType;
        }
    }
}
