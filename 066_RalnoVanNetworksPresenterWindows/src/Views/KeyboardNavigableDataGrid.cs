/*
 * Subclasses the WPF DataGrid, adding an event aggregator field and a current index that starts at
 * zero.
 */
using System.Windows.Controls;
using System.Windows;
using RalnoVan.Infrastructure.Events;
using RalnoVan.ReportBuilder;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    public class KeyboardNavigableDataGrid : DataGrid
    {
        IEventAggregator _eventAggregator;
        int _currentIndex = 0;
    }
}
