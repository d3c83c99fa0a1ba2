/*
 * Classifies a trimmed mode string into a NetworkType using case-sensitive substring checks.
 */
using RalnoVan.WiFi.Enums;
using System;
using System.ComponentModel.Composition;
using System.Linq;

namespace RalnoVan.WiFi.Converters;

public static class NetworkTypeConverter
{
    public static NetworkType NetworkStringToNetworkType(string mode)
    {
        mode = mode.Trim();

        // Order matters: a lowercase "ad" anywhere wins before the uppercase tests run, and a null
        // mode throws at Trim.
        if (mode.Contains("ad"))
        {
            return NetworkType.ThreeSixty;
        }
        else if ((mode.Contains("AD") && mode.Contains("11a")) || mode.Contains("11A"))
        {
            return NetworkType.Limited;
        }
        else
        {
            return NetworkType.Full;
        }
    }
}
