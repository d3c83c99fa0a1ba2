/*
 * Holds the menu items for opening the capture in three external packet analyzers and for saving
 * it. It also holds the launch and pcap-writer services those items work with and the shared
 * scanning state.
 */
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.Capture.Pcap.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.WiFiAnalytics.Interfaces;

namespace RalnoVan.Monolith.Windows.Services
{
    /// <summary>
    /// No creation policy is given, so MEF shares one instance by default; the readonly fields must
    /// be set by a constructor.
    /// </summary>
    [Export]
    public class PacketAnalyzerToolsMenuService
    {
        #region Fields
        private MGMenuItem _submenuMenuItemEyePA;
        private MGMenuItem _submenuMenuItemWireshark;
        private MGMenuItem _submenuMenuItemOmnipeek;
        private MGMenuItem _submenuMenuItemSaveCaptureAs;
        private readonly IEventAggregator _eventAggregator;
        private readonly ILaunchEyePaService _launchEyePaService;
        private readonly ILaunchWiresharkService _launchWiresharkService;
        private readonly ILaunchOmnipeekService _launchOmnipeekService;
        private readonly IPcapWriterService _pcapWriterService;
        private readonly ScanningStateModel _scanningState;
        /// <summary>
        /// False until something assigns it.
        /// </summary>
        private bool _firstRun;

        #endregion
    }
}
