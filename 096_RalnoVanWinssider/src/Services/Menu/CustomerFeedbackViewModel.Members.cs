using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using Chanalyzer.Infrastructure;

namespace RalnoVan.Winssider.Services.Menu
{
    public partial class CustomerFeedbackViewModel
    {
        /// <summary>
        /// Starts from the opt-in the synchronizer holds; a change of the flag goes back to it.
        /// </summary>
        [ImportingConstructor]
        public CustomerFeedbackViewModel(IEventAggregator eventAggregator, OptInStateSynchronizer optInStateSynchronizer)
        {
            EventAggregator = eventAggregator;
            _optInStateSynchronizer = optInStateSynchronizer;
            _itsCollectMetricsFlag = optInStateSynchronizer.ItsOptInFlag;
        }
    }
}
