/*
 * Maps a security type name to an icon file name regardless of case. It returns null for blank or
 * unrecognized types.
 */
using System;
using System.Globalization;

namespace RalnoVan.NetworksPresenter.Mac.Services
{
    public static class SecurityTypeToIconNameConverter
    {
        public static string Convert(string securityType, bool isAlert = false)
        {
            if (string.IsNullOrWhiteSpace(securityType))
            {
                return null;
            }
            string alert = string.Empty;
            // The alert suffix applies only to the WEP and open icons. WPA types always get
            // secure_icon.png.
            if (isAlert)
            {
                alert = "_alert";
            }
            securityType = securityType.ToUpper(CultureInfo.InvariantCulture);
            switch (securityType)
            {
                case "WPA-PERSONAL":
                case "WPA-ENTERPRISE":
                case "WPA2-PERSONAL":
                case "WPA2-ENTERPRISE":
                    return "secure_icon.png";
                case "WEP":
                    // For example, "wep" with isAlert true gives broken_icon_alert.png.
                    return $"broken_icon{alert}.png";
                case "OPEN":
                    return $"unsecure_icon{alert}.png";
            }
            return null;
        }
    }
}
