using System.Windows.Forms;

namespace RalnoVan.ReportBuilder.View
{
    /// <summary>
    /// The side bar by the names the older report blocks (RalnoVan.ReportBuilder.AbstractReportBlock, TableBlock,
    /// TextBlock, and 026's RalnoVan.Report.AbstractReportBlock) call it, when it was the ReportBuilderView: its own
    /// blocks panel, custom text blocks and refresh.
    /// </summary>
    public partial class ReportBuilderSideBarView
    {
        /// <summary>
        /// The file the custom text blocks are kept in (the block repository's).
        /// </summary>
        public static string CustomTextBlocksFile
        {
            get { return BlockRepository.FilePath; }
        }

        /// <summary>
        /// The id the last custom text block saved from a text block was given; the next takes the one after it.
        /// </summary>
        public int ItsCustomTextBlockCurrentId { get; set; }

        /// <summary>
        /// Lists the saved custom text blocks in the add-text menu again.
        /// </summary>
        public void PopulateCustomTextBlocks()
        {
            UpdateCustomBlockMenuItems();
        }

        public void RemovePanel(AbstractReportBlock block)
        {
            ItsReportBlocks.Remove(block);
        }

        public void RemovePanel(RalnoVan.Report.AbstractReportBlock block)
        {
            ItsReportBlocks.Remove(block);
        }

        public TableLayoutPanel MyTableContainer
        {
            get { return ItsTableContainer; }
        }

        public int MyFixedPanelCount
        {
            get { return ItsFixedPanelCount; }
        }
    }
}
