using System.Linq;
using RalnoVan.WiSpy.Configs;

namespace RalnoVan.Local.WiSpy.Services;

public partial class TonicWiSpyDeviceFilterProfile
{
  /// <summary>
  /// Accepts a device whose vendor and product ids are those of an identifier of the default filter profile (its
  /// path and serial number differ from device to device), as its sibling 059 SweepDeviceFilter does.
  /// </summary>
  public bool CanAccept(DeviceIdentifier deviceIdentifier)
  {
    return _itsDefaultFilterProfile.Any(identifier => identifier.VidPidEquals(deviceIdentifier));
  }
}
