/*
 * Finds or adds decorations for an access point's ESSID and radio, switches the display mode of
 * each group, and counts how many of each can be graphed.
 */
using RalnoVan.Controller;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Interface
{
  public interface IDecoratedWiFiDataProvider
  {
    WifiDataDecoration TryGetDecoratedEssidForAp(IAccessPoint ap);

    WifiDataDecoration TryGetDecoratedRadioForAp(IAccessPoint ap);

    WifiDataDecoration TryAddDecoratedEssid(IAccessPoint ap);

    WifiDataDecoration TryAddDecoratedRadio(IAccessPoint ap);

    void UpdateDecoratedEssidsDisplayMode(bool displayMode);

    void UpdateDecoratedRadiosDisplayMode(bool displayMode);

    int CalculateNumOfGraphableEssids();
    int CalculateNumOfGraphableRadios();
  }
}
