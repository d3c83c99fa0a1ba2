/*
 * Hosts a site-selection control whose DataContext is a SnapshotViewModel resolved from the
 * Ninject kernel when it is constructed. Assigning ColorScheme copies the scheme's background and
 * foreground brushes into the control's resources under the keys "y" and "v", so XAML lookups of
 * those keys pick up the new colors. Hyperlink clicks go to UrlNavigator with a fixed source
 * label.
 */
using RalnoVan.Chrome;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.ViewModel;
using Ninject;
using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.View
{
    public partial class SelectSiteView : UserControl
    {
        /// <summary>
        /// The callback runs only when the value changes, so the two resources stay unset until a
        /// scheme is first assigned.
        /// </summary>
        public static readonly DependencyProperty ColorSchemeProperty = DependencyProperty.Register(nameof(ColorScheme), typeof(AbstractColorScheme), typeof(SelectSiteView), new FrameworkPropertyMetadata(OnColorSchemeChanged));

        public AbstractColorScheme ColorScheme
        {
            get { return (AbstractColorScheme)GetValue(ColorSchemeProperty); }
            set { SetValue(ColorSchemeProperty, value); }
        }

        public SelectSiteView()
        {
            InitializeComponent();

            ItsViewModel = DependencyInjection.Instance.ItsKernel.Get<SnapshotViewModel>();
        }

        public SnapshotViewModel ItsViewModel
        {
            set { DataContext = value; }
        }

        private static void OnColorSchemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SelectSiteView selectSiteView = (SelectSiteView)d;
            selectSiteView.ApplyColorScheme();
        }

        private void ApplyColorScheme()
        {
            // ColorScheme must be non-null here, since both brushes are read from it directly.
            Resources["y"] = ColorScheme.ItsBackgroundBrush;
            Resources["v"] = ColorScheme.ItsForegroundBrush;
        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            // Collapses the combo box drop-down, which contains the close button.
            _mainComboBox.IsDropDownOpen = false;
        }

        private void OnHyperlinkRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            UrlNavigator.NavigateInBrowserWithAnalyticsTracking(e.Uri.ToString(), "View > Select Site View");
        }
    }
}
