/*
 * Decides whether one Wi-Fi event's metadata is valid for a given view state.
 */
using RalnoVan.Inssider.Enums;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.Inssider.Interfaces
{
    public interface ITonicViewStateWiFiEventsProvider
    {
        bool IsWiFiEventValidOnView(BaseWiFiEventMetaData wiFiEventMetaData, TonicViewState tonicViewState);
    }
}
