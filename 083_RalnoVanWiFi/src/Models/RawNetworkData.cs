/*
 * Holds one raw scan reading: BSSID, channel, frequency, information element bytes, phy settings,
 * network type, RSSI, security, SSID, timestamp and connection flag. Channel, frequency and the
 * connected flag can be set only inside the class; the rest have public setters over private
 * backing members.
 */
using System;

using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class RawNetworkData : IRawNetworkData
  {
    private IMacAddress _Bssid;
    public IMacAddress ItsBssid { get { return _Bssid; } set { _Bssid = value; } }
    private int _channelNumber;
    public int ItsChannelNumber { get { return _channelNumber; } private set { _channelNumber = value; } }
    private int _frequency;
    public int ItsFrequency { get { return _frequency; } private set { _frequency = value; } }
    private byte[] _informationElements;
    /// <summary>
    /// The getter returns the stored array itself, so callers share it with this object.
    /// </summary>
    public byte[] ItsInformationElements { get { return  _informationElements; } set { _informationElements = value; } }
    /// <summary>
    /// _phyTypeSettings is a private auto-property, not a field, and it backs ItsPhyTypeSettings.
    /// </summary>
    private PhyTypeSettings _phyTypeSettings { get; set; }
    public PhyTypeSettings ItsPhyTypeSettings { get { return _phyTypeSettings; } set { _phyTypeSettings = value; } }
    private NetworkType _networkType;
    public NetworkType ItsNetworkType { get { return _networkType; } set { _networkType = value; } }
    private int _rssi;
    public int ItsRssi { get { return _rssi; } set { _rssi = value; } }
    private string _securityString;
    public string ItsSecurityString { get { return _securityString; } set { _securityString = value; } }
    private string _ssid;
    public string ItsSsid { get { return _ssid; } set { _ssid = value; } }
    private DateTime _timestamp;
    public DateTime ItsTimestamp { get { return _timestamp; } set { _timestamp = value; } }
    public bool ItsConnectedFlag { get; private set; }
  }
}
