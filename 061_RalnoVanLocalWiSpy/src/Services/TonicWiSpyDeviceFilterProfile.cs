using System.Collections.Generic;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiPry.Configs;
using RalnoVan.WiSpy.Configs;
using System.ComponentModel.Composition;

namespace RalnoVan.Local.WiSpy.Services;

/// <summary>
/// A filter that only accepts the <see cref="DeviceIdentifier"/> in our default filter.
/// 
/// This class has these default device identifiers:
/// Lucid
/// Clarity
/// DBx
/// DBx2
/// DBx3
/// TwoFourX
/// TwoFourX2
/// Mini
/// </summary>
[Export(typeof(IDeviceFilter))]
[Export(typeof(TonicWiSpyDeviceFilterProfile))]
public partial class TonicWiSpyDeviceFilterProfile : IDeviceFilter
{
  #region Private Fields

  /// <summary>
  /// This is a fixed list of accepted identifiers. It is filled once in the constructor, and
  /// nothing here changes it afterward.
  /// </summary>
  private readonly List<DeviceIdentifier> _itsDefaultFilterProfile;

  #endregion

  #region Constructors

  public TonicWiSpyDeviceFilterProfile()
  {
    // Lucid and Clarity come from the WiPry identifier store, while the other six come from the
    // WiSpy store.
    _itsDefaultFilterProfile = new List<DeviceIdentifier>()
    {
      WiPryDeviceIdentifierStore.Lucid(),
      WiPryDeviceIdentifierStore.Clarity(),
      DeviceIdentifierStore.DBx(),
      DeviceIdentifierStore.DBx2(),
      DeviceIdentifierStore.DBx3(), 
      DeviceIdentifierStore.TwoFourX(),
      DeviceIdentifierStore.TwoFourX2(),
      DeviceIdentifierStore.Mini(),
    };
  }

  #endregion
}
