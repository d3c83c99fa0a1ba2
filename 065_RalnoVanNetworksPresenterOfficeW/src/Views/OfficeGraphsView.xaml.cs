using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views {
    using System.ComponentModel.Composition;
    using Infrastructure.Events;

    /// <summary>
    /// OfficeGraphsView.xaml
    /// </summary>
    [Export]
    public partial class OfficeGraphsView : UserControl
    {
        /// <summary> 2.4GHz graph view </summary>
        private OfficeTwoGhzView _itsTwoGhz;

        /// <summary> 5GHz graph view </summary>
        private OfficeFiveGhzView _itsFiveGhz;

        /// <summary> splitter column width </summary>
        private GridLength _itsSplitterColumnWidth;

        /// <summary> amp placement column width </summary>
        private GridLength _itsAmpPlacementColumnWidth;

        /// <summary> event aggregator </summary>
        private readonly IEventAggregator _itsEventAggregator;

        /// <summary> if this object has satisfied its imports </summary>
        private bool _itsIsImportsSatisfied;

        // _grid, the grid that lays out the graph and splitter columns, and _gridSplitter, the splitter between
        // the graph columns, are the markup's (OfficeGraphsView.xaml).
    }
}
