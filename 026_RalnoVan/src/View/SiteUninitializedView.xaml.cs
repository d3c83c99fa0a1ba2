/*
 * Shows a view for a site that has not been initialized, bound to a SnapshotViewModel resolved
 * from the Ninject kernel when it is constructed. Setting ColorScheme copies the scheme's
 * background and foreground brushes into the control's own resources under the keys "y" and "v",
 * where its XAML can reference them. Hyperlink navigation goes to UrlNavigator with a fixed source
 * label naming this view.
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
    public partial class SiteUninitializedView : UserControl
    {
        public static readonly DependencyProperty ColorSchemeProperty = DependencyProperty.Register(nameof(ColorScheme), typeof(AbstractColorScheme), typeof(SiteUninitializedView), new FrameworkPropertyMetadata(OnColorSchemeChanged));

        public AbstractColorScheme ColorScheme
        {
            get { return (AbstractColorScheme)GetValue(ColorSchemeProperty); }
            set { SetValue(ColorSchemeProperty, value); }
        }
        
        public SiteUninitializedView()
        {
            InitializeComponent();

            ItsViewModel = DependencyInjection.Instance.ItsKernel.Get<SnapshotViewModel>();
        }

        /// <summary>
        /// Write-only: it replaces the DataContext, and there is no getter to read the model back.
        /// </summary>
        public SnapshotViewModel ItsViewModel
        {
            set { DataContext = value; }
        }

        private static void OnColorSchemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SiteUninitializedView eventsView = (SiteUninitializedView)d;
            eventsView.ApplyColorScheme();
        }

        private void ApplyColorScheme()
        {
            Resources["y"] = ColorScheme.ItsBackgroundBrush;
            Resources["v"] = ColorScheme.ItsForegroundBrush;
        }

        private void OnHyperlinkRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            UrlNavigator.NavigateInBrowserWithAnalyticsTracking(e.Uri.ToString(), "Site > SiteUninitializedView");
        }
    }
}
