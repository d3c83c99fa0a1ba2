using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.WiFi.Enums;
    using RalnoVan.WiFi.Interfaces;
    using System.ComponentModel.Composition;

    /// <summary>
    /// view model for link speed in office windows
    /// </summary>
    [Export]
    public class OfficeGroupDetailsLinkSpeedViewModel : NotificationObject
    {
        /// <summary> event aggregator </summary>
        private readonly IEventAggregator _itsEventAggregator;

        /// <summary> link speed provider </summary>
        private readonly IWiFiLinkSpeedProvider _itsLinkSpeedProvider;

        /// <summary> network data provider </summary>
        private readonly INetworkDataProvider _itsNetworkDataProvider;

        /// <summary> 
        /// if link speed should be shown 
        /// set in the model, changes the visibility of the control it is bound to
        /// </summary>
        public bool ItsShowLinkSpeedFlag { get; private set; }

        /// <summary> link speed </summary>
        private double _itsLinkSpeed;

        /// <summary> 
        /// the link speed 
        /// set in the model, bound in UI
        /// </summary>
        public double ItsLinkSpeed
        {
            get { return _itsLinkSpeed; }
            set
            {
                // Any double is stored as given, with no range check or rounding.
                _itsLinkSpeed = value;
                // The name string must match the property name exactly, or bound controls will not
                // refresh; it is raised after the field is set so bindings read the new value, and
                // it is raised even when the value is unchanged.
                RaisePropertyChanged("ItsLinkSpeed");
            }
        }

        /// <summary> if the last selected group type was a network </summary>
        private bool _isNetworkSelected;

        /// <summary> last selected group type </summary>
        private GroupType _itsSelectedGroupType;

        /// <summary>
        /// Only this class can set this, and it raises no change notification, so a binding picks
        /// up the value only when it first reads it.
        /// </summary>
        public GroupType ItsSelectedGroupType { get; private set; }
    }
}
