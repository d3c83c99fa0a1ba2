/*
 * Exported view model holding one memory figure for binding, whose setter skips equal values and
 * otherwise raises a change notification under the property's name.
 */
using RalnoVan.Inssider;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Events.Arguments;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Networking.Models;
using System.ComponentModel.Composition;
using WPFLocalizeExtension.Engine;

namespace RalnoVan.Monolith.Windows.ViewModels
{
    [Export]
    public class MemoryViewModel : NotificationObject
    {
        private readonly IEventAggregator _eventAggregater;
        private double _currentMemory = 0;

        public double ItsCurrentMemory
        {
            get { return _currentMemory; }
            set
            {
                // Exact double comparison, so repeating an identical reading does not refresh
                // bindings.
                if (_currentMemory == value) return;
                _currentMemory = value;
                // The name is passed as a string, so renaming the property means changing this
                // literal too.
                RaisePropertyChanged("ItsCurrentMemory");
            }
        }
    }
}
