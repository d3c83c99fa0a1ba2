using System.Collections.Generic;
using System.Windows.Forms;
using RalnoVan.ReportBuilder.Interface;
using RalnoVan.ReportBuilder.ViewModel;

namespace RalnoVan.ReportBuilder.View
{
    /// <summary>
    /// The names the report window, the controller and the block views use for the side bar's own members.
    /// </summary>
    public partial class ReportBuilderSideBarView
    {
        /// <summary>
        /// The window's browser, where the preview is shown.
        /// </summary>
        public WebBrowser Browser
        {
            get { return ItsPreviewView; }
            set { ItsPreviewView = value; }
        }

        /// <summary>
        /// The views that can be added to the report, by key. The block view models resolve their views in the
        /// same dictionary.
        /// </summary>
        public Dictionary<string, IReportable> Reportables
        {
            get { return ItsReportViews; }
            set
            {
                ItsReportViews = value;
                AbstractReportBlockViewModel.ItsReportableItems = value;
            }
        }

        public TableLayoutPanel ReportBlocksPanel
        {
            get { return ItsTableContainer; }
        }

        /// <summary>
        /// The preview element of the selected block, which the window scrolls to after loading the preview.
        /// </summary>
        public string CurrentElementId
        {
            get { return ItsSelectedElement; }
        }

        /// <summary>
        /// Blocks before this index (the title page) stay where they are.
        /// </summary>
        public int FirstMovableBlockIndex
        {
            get { return ItsFixedPanelCount; }
        }

        public bool ReportModified
        {
            get { return ItsReportChangedFlag; }
            set { ItsReportChangedFlag = value; }
        }

        public void RefreshReport()
        {
            GeneratePreview();
        }

        /// <summary>
        /// The window hides once the report may close; the next time it shows a new report.
        /// </summary>
        public void ReportWindowClosed()
        {
            Reset();
        }

        /// <summary>
        /// Lists the reportable views in the add-to-report menu.
        /// </summary>
        public void RegisterReportablesEvents()
        {
            UpdateAddToReportMenuItems();
        }

        public void UnRegisterReportablesEvents()
        {
            UnsubscribeFromAddReportMenuItems();
        }

        /// <summary>
        /// A block was edited: its thumbnail and the preview are drawn again.
        /// </summary>
        public void RefreshDisplayedReports()
        {
            foreach (ReportBlockView view in ItsReportBlocks)
            {
                view.RefreshThumbnail();
            }
            GeneratePreview();
        }

        public void UpdateTheme()
        {
            ResetColorScheme();
        }

        public void ResetReportBlockBackgroundColor()
        {
            foreach (ReportBlockView view in ItsReportBlocks)
            {
                view.ResetColorScheme();
            }
        }

        public void AddViewPortToResultsPanel(string reportableKey)
        {
            AddReportBlock(reportableKey);
        }

        public void ArrangeReportBlocks()
        {
            AdjustControls();
        }

        public void ScrollView(bool towardTop)
        {
            AutoScrollHandler(towardTop);
        }

        public void SelectReportBlock(ReportBlockView block)
        {
            SelectBlock(block);
        }

        public void RemoveReportBlock(ReportBlockView block)
        {
            RemovePanel(block);
        }

        /// <summary>
        /// Shows a loaded report: its title page (or a new one when the report has none) stays first and fixed,
        /// the other blocks follow in order.
        /// </summary>
        public void LoadReportWithBlocks(List<AbstractReportBlockViewModel> blocks)
        {
            ClearReport();
            TitlePageReportBlockViewModel titlePage = blocks.Find(block => block is TitlePageReportBlockViewModel)
                as TitlePageReportBlockViewModel;
            ItsTitlePageBlock = titlePage ?? new TitlePageReportBlockViewModel();
            ItsReportBlocks.Add(ReportBlockFactory.GetReportBlockViewOfMatchingType(this, ItsTitlePageBlock, false));
            ItsFixedPanelCount = 1;
            AddBlocks(blocks);
            ItsReportChangedFlag = false;
        }

        /// <summary>
        /// Adds every block but a title page after the blocks shown.
        /// </summary>
        internal void AddBlocks(List<AbstractReportBlockViewModel> blocks)
        {
            foreach (AbstractReportBlockViewModel block in blocks)
            {
                if (block is TitlePageReportBlockViewModel)
                    continue;
                ItsReportBlocks.Add(ReportBlockFactory.GetReportBlockViewOfMatchingType(this, block, true));
            }
        }
    }
}
