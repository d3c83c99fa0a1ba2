using System;

namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// How a BSSID admits stations, as flags: WPA and WPA2 offered together is WpaWpa2Personal.
    /// </summary>
    [Flags]
    public enum AuthenticationTypes
    {
        None = 0,
        Open = 1 << 0,
        Wep = 1 << 1,
        WpaPersonal = 1 << 2,
        WpaEnterprise = 1 << 3,
        Wpa2Personal = 1 << 4,
        Wpa2Enterprise = 1 << 5,
        WpaWpa2Personal = WpaPersonal | Wpa2Personal,
        WpaWpa2Enterprise = WpaEnterprise | Wpa2Enterprise,
    }
}
