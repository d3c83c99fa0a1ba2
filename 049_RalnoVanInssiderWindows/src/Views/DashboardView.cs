/*
 * A WPF dashboard control, exported for MEF, whose two grid splitters resize a primary content row
 * against a network graphs row and a view content column against a time graphs column. When the
 * splitter loads, it publishes the display scale factor and subscribes to view-type changes, which
 * reapply stored star proportions. Each drag runs in three steps: start fixes both tracks in
 * pixels and caches limits, each delta clamps and applies pixel sizes, and completion turns the
 * pixels back into star ratios and saves them in the view model's current grid dimensions.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider.Windows.Models;
using RalnoVan.Inssider.Windows.ViewModels;

namespace RalnoVan.Inssider.Windows.Views
{
    [Export]
    public partial class DashboardView : UserControl
    {
        public bool ItsShowFullSummaryFlag { get; set; }

        [Import]
        private IEventAggregator m_EventAggregator;

        /// <summary>
        /// Filled in by the DragStarted handlers and read by each DragDelta, so a delta always
        /// works against sizes taken when that drag began.
        /// </summary>
        private double m_ContentGridHeight;
        private double m_MainContentGridWidth;
        private double m_PrimaryContentMaxHeight;
        private double m_NetworkGraphsMaxHeight;
        private double m_ViewContentMaxWidth;
        private double m_TimeGraphsMaxWidth;

        [Import]
        private DashboardViewModel ItsViewModel { get; set; }

        public DashboardView()
        {
            this.InitializeComponent();
        }

        private void gridSplitter_Loaded(
            object sender,
            RoutedEventArgs e)
        {
            float scaling;
            // M11 of the device transform is the horizontal scale, for example 1.25 on a 120 DPI
            // display.
            Matrix m = PresentationSource.FromVisual(this).CompositionTarget.TransformToDevice;
            scaling= (float)m.M11;

            this.m_EventAggregator.GetEvent<WindowScalingEvent>().Publish(scaling);
            // Subscribe to View Type events
            this.ItsViewModel.ItsViewTypeChangedEventHandler +=
                this.ItsViewModel_ItsViewTypeChangedEventHandler;
        }

        private void ItsViewModel_ItsViewTypeChangedEventHandler(
            object sender,
            EventArgs e)
        {
            // When no dimensions are set, the grid keeps its present sizes.
            DashboardGridDimensions gridDimensions = this.ItsViewModel.ItsCurrentGridDimensions;

            if (gridDimensions != null)
            {
                // Star units share the space by ratio, so widths of 0.7 and 0.3 give the columns
                // 70% and 30% of the grid.
                this.viewContentColumn.Width = new GridLength(gridDimensions.ItsViewContentColumnWidth, GridUnitType.Star);
                // Then set all the dynamic sizes
                this.timeGraphsColumn.Width = new GridLength(gridDimensions.ItsTimeGraphsColumnWidth, GridUnitType.Star);
                this.primaryContentRow.Height = new GridLength(gridDimensions.ItsPrimaryContentRowHeight, GridUnitType.Star);
                this.networkGraphsRow.Height = new GridLength(gridDimensions.ItsNetworkGraphsRowHeight, GridUnitType.Star);
            }
        }

        private void gridSplitterHorizontal_DragCompleted(
            object sender,
            DragCompletedEventArgs e)
        {

            // By now DragStarted and DragDelta have left both rows in pixel units, so Value holds
            // pixels.
            GridLength oldContentRowHeight = this.primaryContentRow.Height;
            double oldContentRowPixels = oldContentRowHeight.Value;
            double oldNetworkGraphPixels = this.networkGraphsRow.Height.Value;
            double totalAvailablePixels = oldContentRowPixels + oldNetworkGraphPixels;

            // Example: rows of 300 and 100 pixels give a total of 400, so the graph row gets 0.25
            // star and the content row 0.75 star. This keeps the split proportional when the
            // window is resized later.
            double newNetGraphRowHeight = oldNetworkGraphPixels/totalAvailablePixels;
            double newContentHeight = oldContentRowPixels/totalAvailablePixels;

             // Now we need to re-Star-size all rows to the proportional ratio of the new pixel rows
            this.primaryContentRow.Height = new GridLength(newContentHeight, GridUnitType.Star);
            this.networkGraphsRow.Height = new GridLength(newNetGraphRowHeight, GridUnitType.Star);

            // Save off the layout so it's preserved:
            if (this.ItsViewModel.ItsCurrentGridDimensions != null)
            {
                // Writing back to the view model lets ItsViewModel_ItsViewTypeChangedEventHandler
                // restore this split after a view change.
                this.ItsViewModel.ItsCurrentGridDimensions.ItsPrimaryContentRowHeight = newContentHeight;
                this.ItsViewModel.ItsCurrentGridDimensions.ItsNetworkGraphsRowHeight = newNetGraphRowHeight;
            }
        }

        private void gridSplitterVertical_DragCompleted(
            object sender,
            DragCompletedEventArgs e)
        {
            // The same pixel-to-star conversion as the horizontal splitter, applied to the two
            // columns.
            GridLength oldTopColWidth = this.viewContentColumn.Width;
            double oldNetColPixels = this.timeGraphsColumn.Width.Value;
            double oldTopColPixels = oldTopColWidth.Value;
            double totalAvailablePixels = oldNetColPixels + oldTopColPixels;

            double newNetGraphColWidth = oldNetColPixels/totalAvailablePixels;
            double newTopColWidth = oldTopColPixels/totalAvailablePixels;

            this.timeGraphsColumn.Width = new GridLength(newNetGraphColWidth, GridUnitType.Star);
            this.viewContentColumn.Width = new GridLength(newTopColWidth, GridUnitType.Star);

            // Save off the layout so it's preserved:
            if (this.ItsViewModel.ItsCurrentGridDimensions != null)
            {
                this.ItsViewModel.ItsCurrentGridDimensions.ItsTimeGraphsColumnWidth = newNetGraphColWidth;
                this.ItsViewModel.ItsCurrentGridDimensions.ItsViewContentColumnWidth = newTopColWidth;
            }
        }

        private void gridSplitterHorizontal_DragStarted(
            object sender,
            DragStartedEventArgs e)
        {
            // Pixel units let DragDelta set exact heights. With star units, the grid would rescale
            // any values assigned to the rows.
            this.primaryContentRow.Height = new GridLength(this.primaryContentRow.ActualHeight, GridUnitType.Pixel);
            this.networkGraphsRow.Height = new GridLength(this.networkGraphsRow.ActualHeight, GridUnitType.Pixel);
            this.m_PrimaryContentMaxHeight = primaryContentRow.MaxHeight;
            this.m_NetworkGraphsMaxHeight = networkGraphsRow.MaxHeight;
            this.m_ContentGridHeight=contentGrid.ActualHeight;
        }

        private void gridSplitterHorizontal_DragDelta(
            object sender,
            DragDeltaEventArgs e)
        {
            // The usable height is the content grid height minus 3, shared between the two rows.
            double totalAvailableHeight = this.m_ContentGridHeight - 3;
            double contentMaxHeight = this.primaryContentRow.ActualHeight;
            double contentProposedHeight = contentMaxHeight + e.VerticalChange;
            // This lower bound keeps the graph row from growing past its MaxHeight.
            double contentMinHeight = totalAvailableHeight - this.m_NetworkGraphsMaxHeight;

            // Example: with a usable height of 397, a graph max of 200 and a content max of 300,
            // the content minimum is 197. A proposed 350 clamps to 300, leaving the graphs 97. A
            // proposed 150 rises to 197, leaving the graphs 200.
            double newContentHeight = Math.Min(this.m_PrimaryContentMaxHeight, Math.Max(contentProposedHeight, contentMinHeight));
            double newGraphHeight = totalAvailableHeight - newContentHeight;

            // Changes of half a pixel or less are skipped, so the rows are not reassigned on
            // sub-pixel movement.
            if (Math.Abs(newContentHeight - contentMaxHeight) > 0.5)
            {
                // The one-argument GridLength is in pixels, and the two heights always add up to
                // the usable height.
                this.primaryContentRow.Height = new GridLength(newContentHeight);
                this.networkGraphsRow.Height = new GridLength(newGraphHeight);
            }

            // Marks the delta as handled, so the routed event stops here and these clamped sizes
            // stand.
            e.Handled = true;
        }

        private void gridSplitterVertical_DragStarted(
            object sender,
            DragStartedEventArgs e)
        {
             // Widths are fixed in pixels for the same reason as the rows in the horizontal
             // DragStarted handler.
             this.viewContentColumn.Width = new GridLength(this.viewContentColumn.ActualWidth, GridUnitType.Pixel);
             this.timeGraphsColumn.Width = new GridLength(this.timeGraphsColumn.ActualWidth, GridUnitType.Pixel);
             this.m_MainContentGridWidth=mainContentGrid.ActualWidth;
             this.m_ViewContentMaxWidth = this.viewContentColumn.MaxWidth;
             this.m_TimeGraphsMaxWidth = this.timeGraphsColumn.MaxWidth;
        }

        private void gridSplitterVertical_DragDelta(
            object sender,
            DragDeltaEventArgs e)
        {
            double totalAvailableWidth = this.m_MainContentGridWidth - 3;
            double contentMaxWidth = this.viewContentColumn.ActualWidth;
            double contentProposedWidth = contentMaxWidth + e.HorizontalChange;
            double contentMinWidth = totalAvailableWidth - this.m_TimeGraphsMaxWidth;

            // Works like the row clamp: the content width stays between the usable width minus the
            // time graphs max and the view content MaxWidth, and the graphs column takes the rest.
            double newContentWidth = Math.Min(this.m_ViewContentMaxWidth,Math.Max(contentProposedWidth, contentMinWidth));
            double newGraphWidth = totalAvailableWidth - newContentWidth;

            if (Math.Abs(newContentWidth - contentMaxWidth) > 0.5)
            {
                this.viewContentColumn.Width = new GridLength(newContentWidth);
                this.timeGraphsColumn.Width = new GridLength(newGraphWidth);
            }

            e.Handled = true;
        }
    }
}
