/*
 * Models one scanned access point: its BSSID, channel, frequency, RSSI data, information elements,
 * rates, phy settings, security and display state. Only the score and the secondary channel raise
 * OnPropertyChanged from their setters; the other properties do not. The sort score reuses the AP
 * score, and the phy text appends sorted MCS indices taken from the phy settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Services;
using Color = RalnoVan.Infrastructure.Drawing.Color;

namespace RalnoVan.WiFi.Models
{
  public partial class AccessPoint : NotificationObject, IAccessPoint
  {
    public HarmonyState ItsHarmonyState { get; set; }

    private double _ItsApScore;
    public double ItsApScore { get { return _ItsApScore; } set { _ItsApScore = value; OnPropertyChanged("ItsApScore"); } }
    public IMacAddress ItsBssid { get; private set; }
    public UInt32 ItsChannelNumber { get; private set; }
    public ChannelWidthSupport ItsChannelWidth { get; set; }
    /// <summary>
    /// Returns the AP score itself, so the sort score changes whenever ItsApScore is set.
    /// </summary>
    public double ItsChannelSortScore { get { return ItsApScore; } }
    public AccessPointDisplayStateEnum ItsDisplayStateEnum { get; set; }
    /// <summary>
    /// Joins the BSSID string and the alias with a pipe, so BSSID 'x' and alias 'y' give 'x|y'; a
    /// null alias leaves a trailing pipe, as in 'x|'.
    /// </summary>
    public string ItsExtendedBssid { get { return ItsBssid.ItsStringValue + "|" + ItsAlias; } }
    public int ItsFrequency { get; private set; }
    public DateTime ItsLastReadTime { get; set; }
    public bool ItsConnectedFlag { get; set; }
    public RssiData ItsRssiData { get; private set; }
    public byte[] ItsInformationElements { get; private set; }
    public double ItsMaxDataRate { get; private set; }
    public double ItsMinDataRate { get; set; }
    public List<int> ItsMcsIndex { get; private set; }
    public NetworkType ItsNetworkType { get; private set; }
    public string ItsNetworkTypeString { get; private set; }
    public string ItsOctetAppendedSsid { get; private set; }
    public bool ItsOptimizingFlag { get; set; }
    public PhyTypeSettings ItsPhyTypeSettings { get; private set; }
    public List<string> ItsPhyTypes { get; private set; }
    public string ItsPhyTypesString
    {
      get
      {
        string phyTypesString = string.Join(", ", ItsPhyTypes);
        var mcsIndices = ItsPhyTypeSettings.ItsMcsIndices;
        // Adds MCS indices only when there are some; for example, phy type 'n' with indices 7 and
        // 0 gives 'n : 0, 7'.
        if (mcsIndices.Count > 0)
        {
          // Sorts the list held by ItsPhyTypeSettings in place, so each read of this property
          // reorders that shared list.
          mcsIndices.Sort();
          phyTypesString += " : " + string.Join(", ", mcsIndices);
        }
        return phyTypesString;
      }
    }

    private UInt32? _ItsSecondaryChannel;
    public UInt32? ItsSecondaryChannel { get { return _ItsSecondaryChannel; } set { _ItsSecondaryChannel = value; OnPropertyChanged("ItsSecondaryChannel"); } }

    public string ItsSecurityString { get; set; }
    public bool ItsSelectedFlag { get; set; }
    public string ItsSsid { get; private set; }
    public string ItsVendorName { get; internal set; }
    public string ItsAlias { get; set; }
  }
}
