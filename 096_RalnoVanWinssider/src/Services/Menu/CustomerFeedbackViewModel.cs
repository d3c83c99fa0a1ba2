/*
 * View model that exposes the metrics-collection opt-in as a bindable flag and passes each change
 * to the shared OptInStateSynchronizer.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Services;
using Chanalyzer.Infrastructure;

namespace RalnoVan.Winssider.Services.Menu
{
    [Export]
    public partial class CustomerFeedbackViewModel : NotificationObject
    {
        private readonly IEventAggregator EventAggregator;
        private readonly OptInStateSynchronizer _optInStateSynchronizer;

        private bool _itsCollectMetricsFlag;
        public bool ItsCollectMetricsFlag
        {
            get
            {
                return _itsCollectMetricsFlag;
            }
            set
            {                
                // The synchronizer is called before the field and its notification update, on
                // every assignment, even one that repeats the current value.
                _optInStateSynchronizer.UpdateOptInFlag(value);
                SetProperty(ref _itsCollectMetricsFlag, value);                            
            }
        }
    }
}
