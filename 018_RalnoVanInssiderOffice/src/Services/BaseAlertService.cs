/*
 * Base for alert services: each keeps an AlertGroup, an active flag and an event aggregator, while
 * derived classes supply UpdateAlerts and read network data through the protected provider.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.Inssider.Office.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Inssider.Office.Services
{
    public abstract class BaseAlertService : IAlertService
    {
        private bool _itsActiveFlag;
        private readonly IEventAggregator _eventAggregator;
        protected readonly INetworkDataProvider _networkDataProvider;
        private AlertGroup _itsAlertGroup;

        /// <summary>
        /// Every concrete alert service must implement this.
        /// </summary>
        protected abstract void UpdateAlerts();

        public AlertGroup ItsAlertGroup
        {
            get
            {
                return _itsAlertGroup;
            }
            set
            {
                _itsAlertGroup = value;
            }
        }
    }
}
