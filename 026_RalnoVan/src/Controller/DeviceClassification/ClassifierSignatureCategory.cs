/*
 * Lists five signature categories, marked obsolete and kept for use in deserialization.
 */
using System;

namespace RalnoVan.Controller.DeviceClassification
{
    [Obsolete("only used in deserialization")]
    public enum ClassifierSignatureCategory
    {
        Audio,
        HID,
        Video,
        WiFi,
        Other
    }
}
