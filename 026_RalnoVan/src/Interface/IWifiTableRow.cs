using System.Collections.Generic;
using RalnoVan.Infrastructure.Drawing;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Interface
{
  /// <summary>
  /// One row of the wireless network table, as the drawers, graphs and legends read it.
  /// </summary>
  public interface IWifiTableRow
  {
    /// <summary>
    /// The INetworkDataGroup this row shows.
    /// </summary>
    INetworkDataGroup ItsNetworkDataGroup { get; }

    /// <summary>
    /// is true if this row is to be graphed.
    /// </summary>
    bool ItsGraphFlag { get; set; }

    /// <summary>
    /// color of this row's wavelet.
    /// </summary>
    Color ItsColor { get; set; }

    /// <summary>
    /// The access points that make up this row's group.
    /// </summary>
    IEnumerable<IAccessPoint> ItsGroupApList { get; }

    string ItsSsidString { get; }

    string ItsApAliasString { get; }
  }
}
