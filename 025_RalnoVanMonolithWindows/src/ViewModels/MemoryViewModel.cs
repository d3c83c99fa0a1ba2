/*
 * Exported to MEF, it holds a current memory figure as a double that notifies bound views each
 * time it is set.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.Monolith.Windows.ViewModels {
    [Export]
    public class MemoryViewModel : NotificationObject {
        private readonly IEventAggregator _eventAggregator;
        private double _currentMemory;

        public double ItsCurrentMemory { get { return _currentMemory; } set { _currentMemory = value; NotifyPropertyChanged(); } }
    }
}
