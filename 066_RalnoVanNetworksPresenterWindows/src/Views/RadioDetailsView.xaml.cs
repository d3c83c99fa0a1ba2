/*
 * A MEF-exported view for one BSSID's details that binds to the imported BSSID details view model
 * and routes hyperlink clicks to the navigation handler. It colours the segments of a sunburst
 * chart according to their level. The clients table can also be copied to the clipboard. The
 * constructor builds one frozen brush from the application background colour, and segments fall
 * back to it when no level-specific colour is set.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using Syncfusion.UI.Xaml.SunburstChart;
using System.Windows.Controls.Primitives;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.NetworksPresenter.Windows.Services;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    [Export]
    public partial class RadioDetailsView : UserControl, IPartImportsSatisfiedNotification
    {
        #region Props

        [Import]
        private BssidDetailsViewModel _bssidDetailsViewModel;

        [Import]
        private SearchViewModel _searchViewModel;

        private SolidColorBrush _backgroundBrush;

        #endregion Props
        #region Constructors

        public RadioDetailsView()
        {
            InitializeComponent();
            BssidClientTableClipboardButton.Click += (sender, e) => Clipboard_Click();
            // The resource must hold a Color, or the unboxing cast fails. Freezing makes the brush
            // read-only, so this one instance can be shared by all segments.
            _backgroundBrush = new SolidColorBrush((Color)Application.Current.Resources["_applicationBackgroundColor"]);
            _backgroundBrush.Freeze();
        }

        #endregion Constructors

        #region MEF Callbacks

        public void OnImportsSatisfied()
        {
            DataContext = _bssidDetailsViewModel;
            SearchBox.DataContext = _searchViewModel;
        }

        #endregion MEF Callbacks

        #region Methods
        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            NavigationHandler.OpenLink(e.Uri.ToString(), "RadioDetails");
        }

        private void TreepieView_SunburstSegmentCreated(object sender, SunburstSegmentCreatedEventArgs e)
        {
            var segment = e.Segment;
            var tag = segment.Tag as string;
            // Segments without a string tag keep the chart's own fill.
            if (tag == null) return;
            // Set before the switch, so levels above 2, and level-2 tags that fail to parse, end
            // up with the background fill.
            segment.Fill = _backgroundBrush;
            try
            {
                // Level 0 takes its colour from the channel via the view model, level 1 from the
                // frame type name, and level 2 from the numeric frame subtype.
                switch (segment.Level)
                {
                    case 0:
                        // Channel
                        segment.Fill = new SolidColorBrush(_bssidDetailsViewModel.GetChannelColor(tag));
                        break;
                    case 1:
                        // Frame Type
                        segment.Fill = new SolidColorBrush(StaticColorService.GetColorForFrameType(tag));
                        break;
                    case 2:
                        // Frame Subtype
                        segment.Fill = new SolidColorBrush(StaticColorService.GetColorForFrameSubtype(uint.Parse(tag)));
                        break;
                }
            }
            catch (FormatException)
            {
                // Do nothing
            }
        }

        #endregion Methods
        #region ClipBoard Events

        /// <summary>
        /// ClipBoard Button is Clicked
        /// </summary>
        private void Clipboard_Click()
        {
            // Uses the same fallback as the ESSID view: the data context fills in for an unset
            // import, and nothing is copied if it is not a BssidDetailsViewModel.
            if (_bssidDetailsViewModel == null)
            {
                _bssidDetailsViewModel = DataContext as BssidDetailsViewModel;
            }
            if (_bssidDetailsViewModel != null)
            {
                ClipboardService.CopyTableToClipboard(_bssidDetailsViewModel.ItsContentsForClientClipboard, ClientsTableView.ClientsTable);
            }
        }

        #endregion
    }
}
