/*
 * Exposes a link speed, a show-link-speed flag and the selected group type for binding, and holds
 * the event aggregator, the link speed provider and the network data provider. Only ItsLinkSpeed
 * can be set from outside; the other two properties have private setters.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.WiFi;

namespace RalnoVan.Inssider.Office.ViewModels
{
    [Export]
    public class OfficeGroupDetailsLinkSpeedViewModel : NotificationObject
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IWiFiLinkSpeedProvider _wiFiLinkSpeedProvider;
        private readonly INetworkDataProvider _networkDataProvider;
        private double _itsLinkSpeed;
        private bool _itsShowLinkSpeedFlag;
        private GroupType _itsSelectedGroupType;

        public bool ItsShowLinkSpeedFlag
        {
            get
            {
                return _itsShowLinkSpeedFlag;
            }
            private set
            {
                _itsShowLinkSpeedFlag = value;
                OnPropertyChanged();
            }
        }

        public double ItsLinkSpeed
        {
            get
            {
                return _itsLinkSpeed;
            }
            // Notifies on every assignment, even of the current value.
            set
            {
                _itsLinkSpeed = value;
                OnPropertyChanged();
            }
        }

        public GroupType ItsSelectedGroupType
        {
            get
            {
                return _itsSelectedGroupType;
            }
            private set
            {
                // The check only skips storing an equal value; the notification below still runs
                // every time, so reassigning the same group type also notifies.
                if (value != _itsSelectedGroupType)
                {
                    _itsSelectedGroupType = value;
                }
                OnPropertyChanged();
            }
        }
    }
}
