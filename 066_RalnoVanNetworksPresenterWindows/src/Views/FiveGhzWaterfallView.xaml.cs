/*
 * A MEF-composed waterfall view that tracks the size of its graph container in a dependency
 * property and hands that size to its imported view model. Composition must come first:
 * OnImportsSatisfied sets the DataContext, and the Loaded handler then reads the current
 * ControlSize into the view model.
 */
namespace RalnoVan.NetworksPresenter.Windows.Views
{
    using RalnoVan.NetworksPresenter.Windows.ViewModels;
    using System;
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Controls;

    [Export]
    public partial class FiveGhzWaterfallView : UserControl, IPartImportsSatisfiedNotification, IDisposable
    {
        /// <summary>
        /// Filled by MEF composition and then used as the DataContext in OnImportsSatisfied.
        /// </summary>
        [Import]
        private FiveGhzWaterfallViewModel ItsViewModel;
        /// <summary>
        /// Registered under the name "ControlSize", matching the CLR wrapper below, so bindings by
        /// that name resolve to this property.
        /// </summary>
        public static readonly DependencyProperty ItsControlSizeProperty = DependencyProperty.Register("ControlSize", typeof(Size), typeof(FiveGhzWaterfallView));

        public Size ControlSize
        {
            get { return (Size)GetValue(ItsControlSizeProperty); }
            set { SetValue(ItsControlSizeProperty, value); }
        }

        public void Dispose()
        {
            GraphContainer.SizeChanged -= (GraphContainer_SizeChanged);
        }

        /// <summary>
        /// Requires DataContext to already be the view model, otherwise the cast gives null; only
        /// the size at load time is copied here.
        /// </summary>
        private void ControlContainer_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as FiveGhzWaterfallViewModel).ItsViewModelControlSize = ControlSize;
        }

        public void OnImportsSatisfied()
        {
            this.DataContext = ItsViewModel;
        }

        private void GraphContainer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ControlSize = new Size(e.NewSize.Width, e.NewSize.Height);
        }
    }
}
