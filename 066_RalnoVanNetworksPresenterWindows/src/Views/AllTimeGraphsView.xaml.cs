/*
 * Hosts a stack of time graphs under a shared time axis and is exported for MEF composition. The
 * close, up and down buttons on each graph pass that graph's type to the page view model. Moving
 * the mouse over the charts draws a vertical guide line through the axis and the graphs. Once MEF
 * has filled its imports, the axis view gets its own view model.
 */
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using SciChart.Charting.Visuals;
using System.CodeDom.Compiler;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xaml;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for AllTimeGraphsView.xaml
    /// </summary>
    [Export]
    public partial class AllTimeGraphsView : UserControl, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Set by MEF after construction, so it is null until OnImportsSatisfied runs.
        /// </summary>
        [Import]
        private CommonTimeAxisViewModel itsCommonTimeAxisViewModel;

        /// <summary>
        /// The imported view model is stored as DataContext so that XAML bindings see it; the
        /// getter returns null if DataContext holds another type.
        /// </summary>
        [Import]
        private AllTimeGraphsViewModel ItsViewModel
        {
            get { return DataContext as AllTimeGraphsViewModel; }
            set { DataContext = value; }
        }

        public AllTimeGraphsView()
        {
            InitializeComponent();
        }

        private void CloseButtonTextBlock_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The row's view model is the DataContext of the clicked TextBlock, so one handler
            // serves every graph row.
            TimeGraphViewModel vm = (TimeGraphViewModel)((TextBlock)e.Source).DataContext;
            if (vm != null)
            {
                ItsViewModel.ItsTimeGraphCloseButtonClicked(vm.ItsTimeGraphType);
            }
        }

        private void UpButtonTextBlock_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TimeGraphViewModel vm = (TimeGraphViewModel)((TextBlock)e.Source).DataContext;
            if (vm != null)
            {
                ItsViewModel.ItsTimeGraphMoveUpButtonClicked(vm.ItsTimeGraphType);
            }
        }

        private void DownButtonTextBlock_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            TimeGraphViewModel vm = (TimeGraphViewModel)((TextBlock)e.Source).DataContext;
            if (vm != null)
            {
                ItsViewModel.ItsTimeGraphMoveDownButtonClicked(vm.ItsTimeGraphType);
            }
        }

        private void SciChartSurface_MouseMove(object sender, MouseEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            
            Point point = e.GetPosition(AllTimeGraphsItemControl);
            // The line shows only away from both 65-pixel edges, e.g. for a width of 800 only when
            // 65 < X < 735.
            if (point.X > 65 && point.X < AllTimeGraphsItemControl.ActualWidth - 65)
            {
                TimeGraphsMouseOverVerticalLine.X1 = point.X - 1;
                TimeGraphsMouseOverVerticalLine.X2 = point.X - 1;
                // The line runs from Y 25 down to the combined height of the axis view and the
                // graph list, crossing both.
                TimeGraphsMouseOverVerticalLine.Y1 = 25;
                TimeGraphsMouseOverVerticalLine.Y2 = (this.CommonTimeAxisView.ActualHeight + AllTimeGraphsItemControl.ActualHeight);
                TimeGraphsMouseOverVerticalLine.Visibility = Visibility.Visible;
            }
            else
            {
                TimeGraphsMouseOverVerticalLine.Visibility = Visibility.Collapsed;
            }
            
        }

        private void SciChartSurface_MouseLeave(object sender, MouseEventArgs e)
        {
            TimeGraphsMouseOverVerticalLine.Visibility = Visibility.Collapsed;
        }

        public void OnImportsSatisfied()
        {
            // MEF calls this after setting the imported field, so it is no longer null here.
            this.CommonTimeAxisView.DataContext = itsCommonTimeAxisViewModel;
        }

        private void AllTimeGraphScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            bool verticalScrollBarVisible = (sender as ScrollViewer).ComputedVerticalScrollBarVisibility == Visibility.Visible;

            // The right margin grows from 13 to 26 while the vertical scroll bar is visible.
            CommonTimeAxisView.Margin = (verticalScrollBarVisible == true) ? new Thickness(15, 6, 26, 0) :
                                                       new Thickness(15, 6, 13, 0);
        }
    }
}
