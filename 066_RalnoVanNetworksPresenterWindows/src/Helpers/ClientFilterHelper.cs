/*
 * Decides whether one client should be shown by applying three checks in a fixed order: the
 * client-type filter, then the band filter, then a case-insensitive text search. Any check can
 * return false early. An empty or whitespace-only search passes every client that survives the
 * first two checks. Otherwise the client passes as soon as its BSSID, SSID, vendor or MAC address
 * contains the text.
 */
using System;

using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;

using RalnoVan.Inssider.Enums;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public static partial class ClientFilterHelper
    {
        public static bool DoesPassViewFilter(IClientDetails client, ClientViewFilters selectedViewFilter, ChannelBand visibleBands, string searchText, DateTime referenceTime = default(DateTime))
        {

            if (client == null)
            {
                return false;
            }

            //uses watch time for filtering unless a mock time is passed
            if (referenceTime == default(DateTime))
            {
                referenceTime = DateTime.Now;
            }

            // With All or TwoFourAndFive the band block below is skipped, so a client on any band
            // passes, even one whose Channel is null.
            var visibilityOverride = visibleBands == ChannelBand.All || visibleBands == ChannelBand.TwoFourAndFive;

            //filter out based on client type
            switch (selectedViewFilter)
            {
                // All applies the same rule as Associated here: a client with no AP details is
                // hidden.
                case ClientViewFilters.All:
                    if (client.ApDetails == null)
                    {
                        return false;
                    }
                    break;
                case ClientViewFilters.Associated:
                    if (client.ApDetails == null)
                    {
                        return false;
                    }
                    break;
                case ClientViewFilters.Unassociated:
                    if (client.AssociationState == ClientAssociationState.Associated)
                    {
                        return false;
                    }

                    // A null RSSI, or one weaker than -75 (such as -80), hides the client; exactly
                    // -75 still passes.
                    if (client.RSSI == null || client.RSSI < -75)
                    {
                        return false;
                    }

                    // MinValue means no probe was recorded, and such a client is kept. For
                    // example, a last probe at 10:00 gives 10:05, which is before a reference time
                    // of 10:06, so the client is hidden; at exactly 10:05 it stays.
                    if (client.LastProbeRequest != DateTime.MinValue && client.LastProbeRequest.AddMinutes(5) < referenceTime)
                    {
                        return false;
                    }

                    break;
            }

            //filter out based on selected bands
            if (!visibilityOverride)
            {
                // Without a channel the client cannot be placed in the single selected band, so it
                // is hidden.
                if (client.Channel == null)
                {
                    return false;
                }

                if (visibleBands == ChannelBand.Band2G4Hz && client.Channel.Band != ChannelBand.Band2G4Hz)
                {
                    return false;
                }

                if (visibleBands == ChannelBand.Band5Ghz && client.Channel.Band != ChannelBand.Band5Ghz)
                {
                    return false;
                }

                if (visibleBands == ChannelBand.Band6Ghz && client.Channel.Band != ChannelBand.Band6Ghz)
                {
                    return false;
                }
            }

            //if the search text is null, we can just move on
            var hasNotSearchText = string.IsNullOrWhiteSpace(searchText);
            if (hasNotSearchText)
            {
                return true;
            }

            //check if the bssid contains the search text, if not move on to the next check
            var loweredSearchText = searchText.ToLower();

            // Both sides are lowered, so matching ignores case; the fields are tried in order and
            // the first match wins.
            if (client.BssidAssociated != null)
            {
                var bssidContainsText = client.BssidAssociated.ToLower().Contains(loweredSearchText);
                if (bssidContainsText)
                {
                    return true;
                }
            }

            // The null-conditional turns a missing SSID into null, and null compared with true
            // counts as no match.
            var ssidContainsText = client.SsidAssociated?.ToLower().Contains(loweredSearchText) == true;
            if (ssidContainsText)
            {
                return true;
            }

            //check if the vendor contains the search text
            if (client.Vendor != null && client.Vendor.ToLower().Contains(loweredSearchText))
            {
                return true;
            }

            //check if the mac address contains the search text
            return client.MacAddress.ToString().ToLower().Contains(loweredSearchText);
        }
    }
}
