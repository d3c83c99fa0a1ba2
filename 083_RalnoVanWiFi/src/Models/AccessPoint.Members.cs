using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class AccessPoint
  {
    /// <summary>
    /// Builds the access point from its first reading.
    /// </summary>
    public AccessPoint(IRawNetworkData data)
    {
      ItsBssid = data.ItsBssid.Clone();
      ItsSsid = data.ItsSsid ?? string.Empty;
      ItsOctetAppendedSsid = ItsSsid;
      ItsInformationElements = data.ItsInformationElements;
      ItsNetworkType = data.ItsNetworkType;
      ItsNetworkTypeString = data.ItsNetworkType.ToString();
      ItsSecurityString = data.ItsSecurityString;
      ItsRssiData = new RssiData();
      SetPhyTypeSettings(data);
      UpdateHistoricalData(data);
    }

    public uint BeaconChannel { get { return ItsChannelNumber; } }

    public bool IsSameRadio(IAccessPoint other)
    {
      return other != null && ItsBssid.ItsUlongRadioValue == other.ItsBssid.ItsUlongRadioValue;
    }

    /// <summary>
    /// A reading belongs to this access point when BSSID and SSID both match.
    /// </summary>
    public bool IsSameAs(IRawNetworkData rawData)
    {
      return rawData != null && ItsBssid.ItsUlongValue == rawData.ItsBssid.ItsUlongValue
        && ItsSsid == (rawData.ItsSsid ?? string.Empty);
    }

    public List<string> GetPhyTypeString()
    {
      return ItsPhyTypeSettings.ItsSupportedPhyTypes.Select(p => p.ToString()).ToList();
    }

    /// <summary>
    /// Adds the reading's RSSI to the history and takes its channel, settings and connection
    /// state as current.
    /// </summary>
    public void UpdateHistoricalData(IRawNetworkData data)
    {
      if (data.ItsPhyTypeSettings != null && !ReferenceEquals(data.ItsPhyTypeSettings, ItsPhyTypeSettings))
      {
        SetPhyTypeSettings(data);
      }
      ItsConnectedFlag = data.ItsConnectedFlag;
      ItsLastReadTime = data.ItsTimestamp;
      ItsRssiData.Add(data.ItsTimestamp, data.ItsRssi);
    }

    public void TrimHistoricalDataOlderThan(DateTime t)
    {
      ItsRssiData.TrimOlderThan(t);
    }

    public List<KeyValuePair<DateTime, int>> GetRssiHistorySinceTimeThreshold(DateTime timeThreshold)
    {
      return ItsRssiData.GetHistorySince(timeThreshold);
    }

    /// <summary>
    /// The last three octets of the BSSID, e.g. "DD:EE:FF".
    /// </summary>
    public string GetLastThreeMacAddressOctects()
    {
      return string.Join(":", ItsBssid.ItsStringValue.Split(':').Skip(3));
    }

    public void AppendMacAddressToSsid()
    {
      ItsOctetAppendedSsid = ItsSsid + " (" + GetLastThreeMacAddressOctects() + ")";
    }

    public void RemoveMacAddressFromSsid()
    {
      ItsOctetAppendedSsid = ItsSsid;
    }

    public void EnableWalkingAverageTimeline(DateTime startTime, DateTime endTime)
    {
      ItsRssiData.EnableWalkingAverage(startTime, endTime);
    }

    public void DisableWalkingAverageTimeline()
    {
      ItsRssiData.DisableWalkingAverage();
    }

    private void SetPhyTypeSettings(IRawNetworkData data)
    {
      ItsPhyTypeSettings = data.ItsPhyTypeSettings ?? new PhyTypeSettings();
      ItsFrequency = data.ItsFrequency;
      ItsChannelNumber = ItsPhyTypeSettings.ItsPrimaryChannel;
      ItsChannelWidth = ItsPhyTypeSettings.ItsChannelWidth;
      ItsSecondaryChannel = ItsPhyTypeSettings.ItsSecondaryChannelValid ? ItsPhyTypeSettings.ItsSecondaryChannel : (uint?)null;
      ItsMaxDataRate = ItsPhyTypeSettings.ItsMaxRate;
      ItsMinDataRate = ItsPhyTypeSettings.ItsMinRate;
      ItsMcsIndex = ItsPhyTypeSettings.ItsMcsIndices;
      ItsPhyTypes = GetPhyTypeString();
    }
  }
}
