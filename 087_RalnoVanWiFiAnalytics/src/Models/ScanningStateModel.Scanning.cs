using RalnoVan.Tonic.Common.Enums;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFiAnalytics.Models
{
    /// <summary>
    /// The scanner controller's names: the sources capturing, the band captured, whether a
    /// spectrum (.wsx) recording is loaded, and the scan's scope (all networks, one network, one
    /// BSSID or one client), each change of scope announced as the scanning state.
    /// </summary>
    public partial class ScanningStateModel
    {
        public TonicCaptureType CurrentCaptureSources { get => ItsCaptureType; set => ItsCaptureType = value; }

        public ChannelBand CurrentChannelBand { get => ItsCaptureRadioBand; set => ItsCaptureRadioBand = value; }

        public bool IsSpectrumFileLoaded { get => ItsPlayingWsxFileFlag; set => ItsPlayingWsxFileFlag = value; }

        public ScanningState ScanningState => ItsScanningState;

        public IEssidDetails SelectedEssid
        {
            get => ItsSelectedEssid;
            set { ItsSelectedEssid = value; SetScanScope(ScanningState.FindingEssids); }
        }

        public IBssidDetails SelectedBssid
        {
            get => ItsSelectedBssid;
            set { ItsSelectedBssid = value; SetScanScope(ScanningState.FindingBssids); }
        }

        public IClientDetails SelectedClient
        {
            get => ItsSelectedClient;
            set { ItsSelectedClient = value; SetScanScope(ScanningState.FindingClients); }
        }

        public void SetScanningStarted()
        {
            SetScanScope(ScanningState.FindingNetworks);
        }

        private void SetScanScope(ScanningState scanningState)
        {
            ItsScanningState = scanningState;
            mEventAggregator.GetEvent<ScanningStateChangedEvent>().Publish(ItsScanningState);
        }
    }
}
