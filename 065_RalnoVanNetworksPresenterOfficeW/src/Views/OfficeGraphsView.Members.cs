using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Events;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    public partial class OfficeGraphsView
    {
        /// <summary>
        /// The 2.4 GHz graph left of the splitter, the 5 GHz graph right of it (the composer's band views: one shared
        /// instance each). A band the View menu hides takes its column, and the splitter's, down to nothing.
        /// </summary>
        [ImportingConstructor]
        public OfficeGraphsView(IEventAggregator eventAggregator, OfficeTwoGhzView twoGhz, OfficeFiveGhzView fiveGhz)
        {
            InitializeComponent();
            _itsEventAggregator = eventAggregator;
            _itsTwoGhz = twoGhz;
            _itsFiveGhz = fiveGhz;
            _itsSplitterColumnWidth = _grid.ColumnDefinitions[1].Width;
            Grid.SetColumn(_itsFiveGhz, 2);
            _grid.Children.Add(_itsTwoGhz);
            _grid.Children.Add(_itsFiveGhz);
            _itsEventAggregator.GetEvent<TwoGhzBandToggleEvent>().Subscribe(shown => ShowBand(0, shown), ThreadOption.UIThread, true);
            _itsEventAggregator.GetEvent<FiveGhzBandToggleEvent>().Subscribe(shown => ShowBand(2, shown), ThreadOption.UIThread, true);
        }

        private void ShowBand(int column, bool shown)
        {
            _grid.ColumnDefinitions[column].Width = shown ? new GridLength(1, GridUnitType.Star) : new GridLength(0);
            bool bothShown = _grid.ColumnDefinitions[0].Width.Value > 0 && _grid.ColumnDefinitions[2].Width.Value > 0;
            _grid.ColumnDefinitions[1].Width = bothShown ? _itsSplitterColumnWidth : new GridLength(0);
        }
    }
}
