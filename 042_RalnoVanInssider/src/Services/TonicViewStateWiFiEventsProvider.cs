/*
 * Decides whether a WiFi change event should be acted on while a given spectrum view is open. The
 * public method switches on the view state. The home, networks, survey and channel views decide
 * from the event's change types alone. The three detail views look up the item currently selected
 * in the shared scanning state model inside the event's device collection. If that item is not
 * found as the same object, the event is accepted, so only events about the selected item are
 * filtered. View states without a case accept every event.
 */
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Models;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// Handles returning if the passed wifi event is valid for the specified view.
    /// </summary>
    [Export(typeof(ITonicViewStateWiFiEventsProvider))]
    public class TonicViewStateWiFiEventsProvider : ITonicViewStateWiFiEventsProvider
    {
        /// <summary>
        /// Read on every call for the detail views, so the decision follows whatever client, BSSID
        /// or SSID is selected at that moment.
        /// </summary>
        private readonly ScanningStateModel _scanningStateModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="TonicViewStateWiFiEventsProvider"/> class.
        /// </summary>
        /// <param name="scanningStateModel">The Scanning State Model.</param>
        [ImportingConstructor]
        public TonicViewStateWiFiEventsProvider(ScanningStateModel scanningStateModel)
        {
            _scanningStateModel = scanningStateModel;
        }

        /// <summary>
        /// Gets a value indicating whether the WiFi Event is valid for the specified view.
        /// </summary>
        /// <param name="wiFiEventMetaData">The WiFi event data.</param>
        /// <param name="tonicViewState">The Tonic View State.</param>
        /// <returns>True if valid otherwise false</returns>
        public bool IsWiFiEventValidOnView(BaseWiFiEventMetaData wiFiEventMetaData, TonicViewState tonicViewState)
        {
            switch (tonicViewState)
            {
                case TonicViewState.SpectrumViewOpenHome:
                    // Any change type except Count and Device is accepted at once; for those two,
                    // the previous change type decides. For example, Device after FoundNew gives
                    // true, Device after Count gives false.
                    if (wiFiEventMetaData.WiFiChangeType != WiFiChangeType.Count &&
                        wiFiEventMetaData.WiFiChangeType != WiFiChangeType.Device)
                    {
                        return true;
                    }

                    if (wiFiEventMetaData.PreviousWiFiChangeType == WiFiChangeType.Count)
                    {
                        return false;
                    }

                    return wiFiEventMetaData.PreviousWiFiChangeType == WiFiChangeType.FoundNew;
                case TonicViewState.SpectrumViewOpenNetworks:
                case TonicViewState.SpectrumViewOpenSurvey:
                case TonicViewState.SpectrumViewOpenChannel:
                    // Only Device changes pass here: Count is rejected explicitly and every other
                    // type fails the comparison below.
                    if (wiFiEventMetaData.WiFiChangeType == WiFiChangeType.Count)
                    {
                        return false;
                    }

                    return wiFiEventMetaData.WiFiChangeType == WiFiChangeType.Device;
                case TonicViewState.SpectrumViewOpenClientDetails:
                    return IsValidforClientDetails(wiFiEventMetaData, _scanningStateModel.SelectedClientDetails);
                case TonicViewState.SpectrumViewOpenBssidDetails:
                    return IsValidforBssidDetails(wiFiEventMetaData, _scanningStateModel.SelectedBssidDetails);
                case TonicViewState.SpectrumViewOpenEssidDetails:
                    return IsValidforEssidDetails(wiFiEventMetaData, _scanningStateModel.SelectedEssidDetails);
            }

            // Reached for view states not listed above, which accept every event.
            return true;
        }

        private bool IsValidforClientDetails(BaseWiFiEventMetaData scanningStateModel, IClientDetails clientEssidDetails)
        {
            // Devices is cast to client details and matched by ClientId; with no selection the
            // null-conditional compares ClientId against null.
            var existingDevice = ((IEnumerable<IClientDetails>)scanningStateModel.Devices).FirstOrDefault(x => x.ClientId == clientEssidDetails?.ClientId);

            var existingAssociation = existingDevice != null ? existingDevice.AttachedDevice : null;

            // An event that does not contain the selected client, or whose matching client has no
            // attached device, is accepted.
            if (existingDevice == null || existingAssociation == null)
            {
                return true;
            }

            // An association change on the selected client itself is rejected.
            if (existingDevice == clientEssidDetails && scanningStateModel.WiFiChangeType == WiFiChangeType.ChangeAssociation)
            {
                return false;
            }

            // When the selected client and its attached device both match, FoundNew and Count are
            // rejected and only Device is accepted.
            if (existingDevice == clientEssidDetails && existingAssociation == clientEssidDetails.AttachedDevice)
            {
                if (scanningStateModel.WiFiChangeType == WiFiChangeType.FoundNew ||
                    scanningStateModel.WiFiChangeType == WiFiChangeType.Count)
                {
                    return false;
                }

                return scanningStateModel.WiFiChangeType == WiFiChangeType.Device;
            }

            return true;
        }

        private bool IsValidforBssidDetails(BaseWiFiEventMetaData scanningStateModel, IBssidDetails bssidEssidDetails)
        {
            // Matches on the numeric Long form of the BSSID rather than on object identity.
            var existingDevice = ((IEnumerable<IBssidDetails>)scanningStateModel.Devices).FirstOrDefault(x => x.Bssid.Long == bssidEssidDetails?.Bssid.Long);

            // Accepted unless the event holds the selected BSSID as the same object.
            if (existingDevice == null || existingDevice != bssidEssidDetails)
            {
                return true;
            }

            // For the selected BSSID the rule runs opposite to clients: FoundNew,
            // ChangeAssociation and Device are rejected, and only Count is accepted.
            if (scanningStateModel.WiFiChangeType == WiFiChangeType.FoundNew ||
                scanningStateModel.WiFiChangeType == WiFiChangeType.ChangeAssociation ||
                scanningStateModel.WiFiChangeType == WiFiChangeType.Device)
            {
                return false;
            }

            return scanningStateModel.WiFiChangeType == WiFiChangeType.Count;
        }

        private bool IsValidforEssidDetails(BaseWiFiEventMetaData scanningStateModel, IEssidDetails essidEssidDetails)
        {
            var existingDevice = ((IEnumerable<IEssidDetails>)scanningStateModel.Devices).FirstOrDefault(x => x.Ssid == essidEssidDetails?.Ssid);

            // A null selection returns true before any change type is checked.
            if (essidEssidDetails == null || existingDevice == null || existingDevice != essidEssidDetails)
            {
                return true;
            }

            // For the selected SSID, Count is rejected and only Device is accepted; every other
            // type gives false.
            if (scanningStateModel.WiFiChangeType == WiFiChangeType.Count)
            {
                return false;
            }

            return scanningStateModel.WiFiChangeType == WiFiChangeType.Device;
        }
    }
}
