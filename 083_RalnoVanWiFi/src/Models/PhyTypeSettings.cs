/*
 * Holds physical-layer settings for a network reading: phy type and supported types, channel
 * width, primary and secondary channels with validity flags, rates, MCS indices, authentication,
 * and buffering and protection flags. Most properties wrap a private field with a plain get and
 * set and raise no change notice. The max rate, min rate, MCS indices, friendly phy types and
 * supported-types string can be set only inside the class.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using Color = RalnoVan.Infrastructure.Drawing.Color;

namespace RalnoVan.WiFi.Models
{
  public partial class PhyTypeSettings
  {
    public ChannelWidthSupport ItsChannelWidth { get; set; }

    private string _itsDeviceName;
    public string ItsDeviceName { get { return _itsDeviceName; } set { _itsDeviceName = value;} }
    public List<PhyTypeEnum> ItsFriendlyPhyTypes { get; private set; }

    private double _itsMaxRate;
    public double ItsMaxRate { get { return _itsMaxRate; } private set { _itsMaxRate = value; } }
    private List<int> _itsMcsIndices;
    /// <summary>
    /// AccessPoint.ItsPhyTypesString sorts this list in place when it is read, so the order can
    /// change after the list is filled.
    /// </summary>
    public List<int> ItsMcsIndices { get { return _itsMcsIndices; } private set { _itsMcsIndices = value; } }
    private double _itsMinRate;
    public double ItsMinRate { get { return _itsMinRate; } private set { _itsMinRate = value; } }
    private WlanPhyType _itsPhyType;
    public WlanPhyType ItsPhyType { get { return _itsPhyType; } set { _itsPhyType = value;} }
    public uint ItsPrimaryChannel { get; set; }
    public uint ItsUnderlyingPrimaryChannel { get; set; }
    /// <summary>
    /// A plain uint cannot be null, so this flag records whether ItsUnderlyingPrimaryChannel holds
    /// a value.
    /// </summary>
    public bool ItsUnderlyingPrimaryChannelValid { get; set; }
    private List<double> _itsRates;
    public List<double> ItsRates { get { return _itsRates; } set { _itsRates = value;} }
    private uint _itsSecondaryChannel;
    public uint ItsSecondaryChannel { get { return _itsSecondaryChannel; } set { _itsSecondaryChannel = value; } }
    /// <summary>
    /// Whether ItsSecondaryChannel holds a value is carried by this flag, because the uint cannot
    /// be null; AccessPoint uses a nullable secondary channel instead.
    /// </summary>
    public bool ItsSecondaryChannelValid { get; set; }
    private List<WlanPhyType> _itsSupportedPhyTypes;
    public List<WlanPhyType> ItsSupportedPhyTypes { get { return _itsSupportedPhyTypes; } set { _itsSupportedPhyTypes = value;} }
    private string _itsSupportedPhyTypesString;
    public string ItsSupportedPhyTypesString { get { return _itsSupportedPhyTypesString; } private set { _itsSupportedPhyTypesString = value; } }
    /// <summary>
    /// Joins rates with a comma and a space, so 6 and 54 give '6, 54'; ItsRates must not be null,
    /// because string.Join throws on a null list.
    /// </summary>
    public string ItsSupportedRatesString { get { return string.Join(", ", ItsRates); } }
    private WlanAuthentication _ItsSecurityAuthentication;
    public WlanAuthentication ItsSecurityAuthentication { get { return _ItsSecurityAuthentication; } set { _ItsSecurityAuthentication = value; } }
    private bool _itsBroadcastBufferedFramesFlag;
    public bool ItsBroadcastBufferedFramesFlag { get { return _itsBroadcastBufferedFramesFlag; } set { _itsBroadcastBufferedFramesFlag = value; } }
    private bool _itsDataBufferedFramesFlag;
    public bool ItsDataBufferedFramesFlag { get { return _itsDataBufferedFramesFlag; } set { _itsDataBufferedFramesFlag = value; } }
    private bool _itsProtectionEnabledFlag;
    public bool ItsProtectionEnabledFlag { get { return _itsProtectionEnabledFlag; } set { _itsProtectionEnabledFlag = value; } }
  }
}
