/*
 * Hosts the five GHz graph, whose MEF-imported view model is stored directly as the DataContext.
 * Every resize of the graph container is recorded in a ControlSize dependency property. When the
 * control loads, that size is handed to the view model. Dispose detaches the resize handler.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using SciChart;
using SciChart.Charting.Visuals;
using SciChart.Charting.Model.DataSeries;
using SciChart.Charting.Visuals.Axes;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for FiveGhzView.xaml
    /// </summary>
    [Export]
    public partial class FiveGhzView : UserControl, IDisposable
    {
        /// <summary>
        /// Registered under the name ControlSize to match the wrapper property, so GetValue and
        /// SetValue refer to the same property.
        /// </summary>
        public static readonly DependencyProperty ItsControlSizeProperty =
            DependencyProperty.Register("ControlSize", typeof(Size), typeof(FiveGhzView));
        public Size ControlSize
        {
            get { return (Size)GetValue(ItsControlSizeProperty); }
            set { SetValue(ItsControlSizeProperty, value); }
        }

        [Import]
        internal FiveGhzGraphViewModel ItsGraphViewModel
        {
            get { return (FiveGhzGraphViewModel)DataContext; }
            set { DataContext = value; }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs args)
        {
            // Copies the size only once, at load. Later resizes update ControlSize but are not
            // pushed to the view model here.
            ItsGraphViewModel.ItsViewModelControlSize = ControlSize;
        }

        private void GraphContainer_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            ControlSize = new Size(e.NewSize.Width, e.NewSize.Height);
        }

        public void Dispose()
        {
            GraphContainer.SizeChanged -= GraphContainer_OnSizeChanged;
        }
    }
}
