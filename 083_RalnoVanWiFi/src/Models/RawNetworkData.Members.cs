using System;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.WiFi.Models
{
  public partial class RawNetworkData
  {
    public RawNetworkData(int frequencyMhz, int channelNumber, bool connectedFlag)
    {
      ItsFrequency = frequencyMhz;
      ItsChannelNumber = channelNumber;
      ItsConnectedFlag = connectedFlag;
      ItsPhyTypeSettings = new PhyTypeSettings();
    }

    // Names the Windows scanner uses for the same reading.
    public PhyTypeSettings PhyTypeSettings { get { return ItsPhyTypeSettings; } }
    public int SignalStrengthRaw { get { return ItsRssi; } set { ItsRssi = value; } }
    public NetworkType NetworkType { get { return ItsNetworkType; } set { ItsNetworkType = value; } }
    // Name the Chanalyzer Wi-Fi store uses for the reading time.
    public DateTime Timestamp { get { return ItsTimestamp; } set { ItsTimestamp = value; } }

    /// <summary>
    /// A copy of this reading; the byte array of information elements is shared.
    /// </summary>
    public object Clone()
    {
      return MemberwiseClone();
    }
  }
}
