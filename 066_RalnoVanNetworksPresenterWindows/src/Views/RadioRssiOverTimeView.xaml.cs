/*
 * A WPF user control that MEF can export, which takes its data context from an imported view model
 * and exposes a control size as a dependency property.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    [Export]
    public partial class RadioRssiOverTimeView : UserControl
    {
        /// <summary>
        /// Defaults to 50 by 200 and calls OnItsControlSizeChanged whenever the value changes.
        /// </summary>
        public static readonly DependencyProperty ItsControlSizeProperty = DependencyProperty.Register("ItsControlSize",
            typeof (Size), typeof (RadioRssiOverTimeView),
            new PropertyMetadata(new Size(50, 200), new PropertyChangedCallback(NetworksPresenter.Windows.Views.RadioRssiOverTimeView.OnItsControlSizeChanged)));

        /// <summary>
        /// Set-only: MEF injection just replaces DataContext, so bindings read the view model from
        /// there.
        /// </summary>
        [Import]
        public DataOverTimeViewModel ItsViewModel
        {
            set { DataContext = value; }
        }

        public Size ItsControlSize
        {
            get { return (Size) base.GetValue(ItsControlSizeProperty); }
            set { base.SetValue(ItsControlSizeProperty, value); }
        }
    }
}
