using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Provisioning.Models;
using RalnoVan.Tonic.SweepDevice.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;

namespace RalnoVan.Monolith.Windows.Services
{
    /// <summary>
    /// Exported under its own type, not as an IMenuLoaderService. FileMenuLoaderService holds one
    /// in a field.
    /// </summary>
    [Export]
    public class LiveCaptureMenuItemService
    {
        #region fields

        private MGMenuItem _attachSweepDevice;
        private bool _showAttachSweepDevice;

        private bool _stereoModeAvailable;

        /// <summary>
        /// Event broker to capture events from this module.
        /// </summary>
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// Interface to control scanning and capture.
        /// </summary>
        private IScannerController _scannerController;

        /// <summary>
        /// Interface to provide sweep device related data.
        /// </summary>
        private readonly ISweepDeviceManager _sweepDeviceManager;

        #endregion fields

        #region imports

        /// <summary>
        /// Field import set after construction, so the constructor cannot read _user.
        /// </summary>
        [Import] private User _user;

        #endregion imports
    }
}
