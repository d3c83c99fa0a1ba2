/*
 * Decides whether two device configurations describe the same device. Both must be non-null with
 * non-blank names, the names must match directly or through their localized display strings, and
 * the hardware versions and serial numbers must match. GetHashCode returns the same value for
 * every config, so hash-based collections fall back to Equals for each pair.
 */
using System;
using System.Collections.Generic;

using RalnoVan.Infrastructure.Helpers;
using RalnoVan.WiSpy.Interfaces;

/// <summary>
/// Comparer for <see cref="IDeviceConfig"/>s, with special handling for
/// display names.
/// </summary>
internal sealed class DeviceConfigComparer : IEqualityComparer<IDeviceConfig>
{
    public bool Equals(IDeviceConfig x, IDeviceConfig y)
    {
        if (x is null || y is null)
        {
            return false;
        }

        if (string.IsNullOrWhiteSpace(x.ItsName) ||
            string.IsNullOrWhiteSpace(y.ItsName))
        {
            return false;
        }

        // Two different ids still count as equal when the resource lookup gives both the same
        // display string.
        if (!string.Equals(x.ItsName, y.ItsName) &&
            !string.Equals(
                this.GetDisplayStringForId(x.ItsName),
                this.GetDisplayStringForId(y.ItsName)))
        {
            return false;
        }

        if (x.ItsDeviceIdentifier.ItsHardwareVersion != y.ItsDeviceIdentifier.ItsHardwareVersion)
        {
            return false;
        }

        return x.ItsDeviceIdentifier.ItsSerialNumber == y.ItsDeviceIdentifier.ItsSerialNumber;
    }

    public int GetHashCode(IDeviceConfig obj)
    {
        return 0;
    }

    private string GetDisplayStringForId(string id)
    {
        string prettyString =
            Chanalyzer.DeviceLanguage.ResourceManager.GetString(
                id);
        // When the lookup gives null or whitespace, the raw id is returned, so names without a
        // resource entry only match their exact id.
        if (!string.IsNullOrWhiteSpace(prettyString))
        {
            return prettyString;
        }
        else
        {
            return id;
        }
    }
}
