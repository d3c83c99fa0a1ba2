/*
 * Combinable cipher flags; UNKNOWN is zero, so HasFlag(UNKNOWN) is always true.
 */
using System;

namespace RalnoVan.WiFi.Core.Enums
{
    [Flags]
    public enum WlanEncryptionTypes
    {
        UNKNOWN = 0,
        OPEN = 1 << 0,
        WEP = 1 << 1,
        TKIP = 1 << 2,
        CCMP = 1 << 3,
    }
}
