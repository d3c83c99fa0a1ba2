/*
 * Holds boolean status flags as plain auto-properties, and the class is exported through MEF so
 * the composition container can create it and hand it to any part that imports it, such as the
 * status view.
 */
using System.CodeDom.Compiler;
using System.ComponentModel.Composition;
using System.Reactive.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.Inssider.Windows.ViewModels
{
    [Export]
    public class WiSpyStatusViewModel : NotificationObject
    {
        private readonly IEventAggregator _eventAggregator;
        private bool _hasWiSpy;
        private bool _isScanning;
        private bool _liveWatch = false;
        public bool ItsWiSpyStatusVisibilityFlag { get; set; }

        public bool ItsHasWiSpyFlag { get; set; }
        public bool ItsDataSourceLiveFlag { get; set; }
    }
}
