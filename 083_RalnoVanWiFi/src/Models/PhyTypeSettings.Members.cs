using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.WiFi.Models
{
  public partial class PhyTypeSettings
  {
    public PhyTypeSettings()
    {
      ItsFriendlyPhyTypes = new List<PhyTypeEnum>();
      ItsMcsIndices = new List<int>();
      ItsRates = new List<double>();
      ItsSupportedPhyTypes = new List<WlanPhyType>();
      ItsSupportedPhyTypesString = string.Empty;
      BasicRateSet = new List<double>();
    }

    /// <summary>
    /// Takes the supported rates (Mbps) and keeps their bounds; an empty list gives 0 for both.
    /// </summary>
    public void SetRates(IEnumerable<double> rates)
    {
      ItsRates = rates.Distinct().OrderBy(r => r).ToList();
      ItsMinRate = ItsRates.Count > 0 ? ItsRates.First() : 0;
      ItsMaxRate = ItsRates.Count > 0 ? ItsRates.Last() : 0;
    }

    /// <summary>
    /// Takes the phy types the access point reports; the string lists them with ", ".
    /// </summary>
    public void SetSupportedPhyTypes(IEnumerable<WlanPhyType> phyTypes)
    {
      ItsSupportedPhyTypes = phyTypes.Distinct().ToList();
      ItsPhyType = ItsSupportedPhyTypes.Count > 0 ? ItsSupportedPhyTypes.Max() : WlanPhyType.Unknown;
      ItsSupportedPhyTypesString = string.Join(", ", ItsSupportedPhyTypes);
    }

    // Names the channel converter and the Windows scanner use for the same settings.
    public uint BeaconChannel { get { return ItsPrimaryChannel; } set { ItsPrimaryChannel = value; } }
    public ChannelBand ChannelBand { get; set; }
    public ChannelBand Band { get { return ChannelBand; } set { ChannelBand = value; } }
    public bool HasSecondaryChannel { get { return ItsSecondaryChannelValid; } }
    public uint SecondaryChannel { get { return ItsSecondaryChannel; } }
    public WlanPhyType PhyType { get { return ItsPhyType; } }
    public ChannelWidthSupport ChannelWidthSupport { get { return ItsChannelWidth; } }
    public List<WlanPhyType> PhyTypes { get { return ItsSupportedPhyTypes; } }
    public List<double> SupportedDataRates { get { return ItsRates; } set { SetRates(value); } }
    public List<double> BasicRateSet { get; set; }
    public uint OperationalFrequencyInMhz { get; set; }
    /// <summary>
    /// Stations the access point says are associated; null when it does not say.
    /// </summary>
    public int? ItsClientCount { get; set; }
    /// <summary>
    /// Share (0 to 1) of the channel's airtime in use, as the access point reports it; null when it does not say.
    /// </summary>
    public double? ItsChannelUtilization { get; set; }
    /// <summary>
    /// The highest HT MCS index the access point supports, written as the per-stream index 0-7
    /// (index mod 8); 0 when it lists none. E.g. 23 gives 7.
    /// </summary>
    public uint ItsAcStyleMcsIndex { get { return ItsMcsIndices == null || ItsMcsIndices.Count == 0 ? 0u : (uint)(ItsMcsIndices.Max() % 8); } }
    /// <summary>
    /// The spatial streams the highest HT MCS index implies (index / 8 + 1); 0 when it lists none.
    /// E.g. 23 gives 3.
    /// </summary>
    public uint ItsStreamCount { get { return ItsMcsIndices == null || ItsMcsIndices.Count == 0 ? 0u : (uint)(ItsMcsIndices.Max() / 8 + 1); } }

    // Names AccessPointExtensions reads these settings by.
    public uint PrimaryChannel { get { return ItsPrimaryChannel; } }
    /// <summary>
    /// The channel a non-EHT phy reports as its primary: the built model's primary channel.
    /// </summary>
    public uint ChannelFarCenter { get { return ItsPrimaryChannel; } }
    /// <summary>
    /// The name the access point advertises itself, before any alias the user gives it.
    /// </summary>
    public string OriginalAlias { get { return ItsDeviceName; } }
    public float CenterFrequency { get { return ChannelConverter.ChannelToCenterFrequencyMhz(this); } }
    public float? ChanWidth { get { return ChannelConverter.ChannelToChannelWidthMhz(this); } }
    /// <summary>
    /// The phy type as a PhyTypeEnum: DSSS and HR/DSSS are B, ERP is Erp, OFDM A, HT N, VHT Ac.
    /// </summary>
    public PhyTypeEnum Value
    {
      get
      {
        switch (ItsPhyType)
        {
          case WlanPhyType.Dsss:
          case WlanPhyType.Hrdsss: return PhyTypeEnum.B;
          case WlanPhyType.Erp: return PhyTypeEnum.Erp;
          case WlanPhyType.Ofdm: return PhyTypeEnum.A;
          case WlanPhyType.Ht: return PhyTypeEnum.N;
          case WlanPhyType.Vht: return PhyTypeEnum.Ac;
          default: return PhyTypeEnum.Unknown;
        }
      }
    }

    /// <summary>
    /// The built WlanPhyType has no EHT (802.11be) phy, so no settings are EHT.
    /// </summary>
    public bool IsEht()
    {
      return false;
    }

    /// <summary>
    /// The authentication SecurityConverters.ToSecurityString names.
    /// </summary>
    public WlanAuthentication ToWlanAuthentication()
    {
      return ItsSecurityAuthentication;
    }

    // Names HarmonyStateHelper reads these settings by. No built settings are of the old kind
    // whose primary channel has to be worked out from the centre channel.
    public ChannelBand FreqBand { get { return ChannelBand; } }
    public uint GetPrimarySettingsChannel() { return ItsPrimaryChannel; }
    public uint GetSecondarySettingsChannel() { return ItsSecondaryChannelValid ? ItsSecondaryChannel : 0; }
    /// <summary>
    /// The width as its ChannelWidthSupport value (Twenty 0, Forty 1, Eighty 2...).
    /// </summary>
    public uint GetChannelWidth() { return (uint)ItsChannelWidth; }
    public bool IsOldSettings() { return false; }
    public uint GetPrimaryChannelFromCenterChannel() { return ItsPrimaryChannel; }
  }
}
