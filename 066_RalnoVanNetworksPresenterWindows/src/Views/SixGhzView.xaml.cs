/*
 * Code-behind for a 6 GHz graph view that records its graph container's size and passes it to the
 * graph view model when the view loads. Each SizeChanged stores the new size in the ControlSize
 * dependency property, and the Loaded handler copies the latest value to the view model. The
 * imported view model property reads and writes DataContext, so the binding context and the import
 * are the same object. Dispose detaches the size handler.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views {
    [Export]
    public partial class SixGhzView : UserControl, IDisposable {
        public SixGhzView() {
            InitializeComponent();
            Loaded += SixGhzViewSummaryView_Loaded;
            GraphContainer.SizeChanged += GraphContainer_SizeChanged;
        }

        private void SixGhzViewSummaryView_Loaded(object sender, RoutedEventArgs e) {
            // Runs on every Loaded event and pushes the last recorded size, which is 0 by 0 if the
            // container has not yet raised SizeChanged.
            ItsGraphViewModel.ItsViewModelControlSize = ControlSize;
        }

        /// <summary>
        ///     ControlSize's Value is set when the page is switched and then used to set 
        ///     the itsViewModelControlSize once the page is rendering on screen.
        /// </summary>
        public static readonly DependencyProperty ItsControlSizeProperty =
            DependencyProperty.Register("ControlSize", typeof(Size), typeof(SixGhzView), null);

        public Size ControlSize {
            get { return (Size)GetValue(ItsControlSizeProperty); }
            set { SetValue(ItsControlSizeProperty, value); }
        }

        private void GraphContainer_SizeChanged(object sender, SizeChangedEventArgs e) {
            // Only the dependency property changes here; the view model receives the new size on
            // the next Loaded event.
            ControlSize = new Size(e.NewSize.Width, e.NewSize.Height);
        }

        /// <summary>
        /// Backed by DataContext instead of a field, so setting the import also sets the binding
        /// context.
        /// </summary>
        [Import] internal SixGhzGraphViewModel ItsGraphViewModel {
            get { return (SixGhzGraphViewModel)DataContext; }
            set { DataContext = value; }
        }

        public void Dispose() {
            GraphContainer.SizeChanged -= GraphContainer_SizeChanged;
        }
    }
}
