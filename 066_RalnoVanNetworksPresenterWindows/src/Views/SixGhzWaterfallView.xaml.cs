/*
 * Code-behind for a 6 GHz waterfall view that records its graph container's size and hands it to
 * the waterfall view model when the view loads. SizeChanged stores each new size in the
 * ControlSize dependency property, and the Loaded handler copies that value to the view model. MEF
 * fills the private view model field, and OnImportsSatisfied makes it the DataContext, which
 * Loaded then reads. Dispose removes the size subscription.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using Microsoft.Practices.Prism;

namespace RalnoVan.NetworksPresenter.Windows.Views {
    [Export]
    public partial class SixGhzWaterfallView : UserControl, IPartImportsSatisfiedNotification, IDisposable {
        public SixGhzWaterfallView() {
            InitializeComponent();
            GraphContainer.SizeChanged += GraphContainer_SizeChanged;
            Loaded += SixGhzWaterfallView_Loaded;
        }

        /// <summary>
        ///     ControlSize's Value is set when the page is switched and then used to set 
        ///     the itsViewModelControlSize once the page is rendering on screen.
        /// </summary>
        public static readonly DependencyProperty ItsControlSizeProperty =
            DependencyProperty.Register("ControlSize", typeof(Size), typeof(SixGhzWaterfallView));

        public Size ControlSize {
            get { return (Size)GetValue(ItsControlSizeProperty); }
            set { SetValue(ItsControlSizeProperty, value); }
        }

        /// <summary>
        /// Reads the view model from DataContext, not the field; once OnImportsSatisfied has run,
        /// both refer to the same object. The size passed is 0 by 0 if no SizeChanged has occurred
        /// yet.
        /// </summary>
        private void SixGhzWaterfallView_Loaded(object sender, RoutedEventArgs e) {
            (this.DataContext as SixGhzWaterfallViewModel).ItsViewModelControlSize = ControlSize;
        }

        [Import]
        private SixGhzWaterfallViewModel _viewModel;

        /// <summary>
        /// Called by MEF after the field is set, so the DataContext is assigned only after the
        /// import exists.
        /// </summary>
        public void OnImportsSatisfied() {
            DataContext = _viewModel;
        }

        private void GraphContainer_SizeChanged(object sender, SizeChangedEventArgs e) {
            // Updates only the stored size; the view model gets it on the next Loaded event.
            ControlSize = new Size(e.NewSize.Width, e.NewSize.Height);
        }

        /// <summary>
        /// Only the SizeChanged handler is removed; the Loaded subscription stays attached.
        /// </summary>
        public void Dispose() {
            GraphContainer.SizeChanged -= GraphContainer_SizeChanged;
        }
    }
}
