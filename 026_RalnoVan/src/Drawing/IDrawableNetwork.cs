using System.Drawing;
using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.Drawing
{
  /// <summary>
  /// A read-only view of one network for drawing on the graph. Centre frequency and channel width
  /// are floats, so fractional MHz values survive, while signal is whole dBm, where values nearer
  /// zero mean a stronger signal.
  /// </summary>
  public interface IDrawableNetwork
  {
    /// <summary>
    /// The width of the channel the network is on.
    /// </summary>
    float ItsChannelWidth { get; }

    /// <summary>
    /// The center frequency of the network.
    /// </summary>
    float ItsCenterFrequency { get; }

    /// <summary>
    /// The signal of this network in dbm.
    /// </summary>
    int ItsSignal { get; }

    /// <summary>
    /// The security string of this network.
    /// </summary>
    string ItsSecurityString { get; }

    /// <summary>
    /// The color of this network.
    /// </summary>
    Color ItsColor { get; }

    /// <summary>
    /// Return true if this network is b style.
    /// </summary>
    bool NetworkIsBStyle();

    /// <summary>
    /// Get the string that describes this network to the end user.
    /// </summary>
    /// <returns>The string.</returns>
    string GetNetworkLabel();
  }
}
