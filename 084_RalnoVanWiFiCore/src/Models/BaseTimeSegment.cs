using RalnoVan.WiFi.Core.Enums;
using System;

namespace RalnoVan.WiFi.Core.Models
{
  /// <summary>
  /// Base class for time segments that have air time percentage.
  /// </summary>
  public class BaseTimeSegment
  {
    #region Private Fields

    /// <summary>
    /// Reads DateTime.MinValue until assigned, so an unset segment sorts before any real one.
    /// </summary>
    private DateTime itsTimestamp;
    private TimeSpan itsAirTime;
    private TimeSpan itsScanTime;
    /// <summary>
    /// Stays null until a caller sets it. This class never derives it from ItsAirTime and
    /// ItsScanTime, so changing either time leaves it unchanged.
    /// </summary>
    private double? itsAirTimePercentage;
    private int itsPacketCount;
    private double? itsMaxClientRate;
    /// <summary>
    /// Unlike the nullable client rate, this has no "unset" state. A segment that was never filled
    /// reads 0, which looks the same as a measured zero.
    /// </summary>
    private double itsMaxBssidRate;
    private ushort? itsMaxClientMcs;
    /// <summary>
    /// Non-nullable like the BSSID rate, so an unset value reads 0. The client MCS can be null
    /// instead.
    /// </summary>
    private ushort itsMaxBssidMcs;
    private ushort itsSpatialStreams;
    /// <summary>
    /// Defaults to the enum's zero value when never set.
    /// </summary>
    private ChannelWidth itsChannelWidth;
    private int itsDataPacketCount;
    private int itsRetryCount;
    /// <summary>
    /// Nullable and never recomputed here. It does not follow ItsRetryCount or ItsDataPacketCount
    /// when those change.
    /// </summary>
    private double? itsRetryPercentage;
    /// <summary>
    /// Null means no signal reading for the segment, unlike the plain int counters, which default
    /// to 0.
    /// </summary>
    private int? itsRssi;
    private int? itsNoise;
    /// <summary>
    /// Stored independently of ItsRssi and ItsNoise. Setting either of those does not update this
    /// value.
    /// </summary>
    private double? itsSNR;

    #endregion Private Fields

    #region Public Properties

    /// <summary>
    /// Gets or sets a timestamp for the segment start.
    /// </summary>
    public DateTime ItsTimestamp { get => itsTimestamp; set => itsTimestamp = value; }

    /// <summary>
    /// Gets or sets an air time during this segment.
    /// </summary>
    public TimeSpan ItsAirTime { get => itsAirTime; set => itsAirTime = value; }

    /// <summary>
    /// Gets or sets an scan time while measuring this segment.
    /// </summary>
    public TimeSpan ItsScanTime { get => itsScanTime; set => itsScanTime = value; }

    /// <summary>
    /// Gets or sets air time percentage of the measured interval (<see cref="ItsScanTime"/>).
    /// </summary>
    public double? ItsAirTimePercentage { get => itsAirTimePercentage; set => itsAirTimePercentage = value; }

    /// <summary>
    /// Gets a number of packets captured this segment.
    /// </summary>
    public int ItsPacketCount { get => itsPacketCount; set => itsPacketCount = value; }

    /// <summary>
    /// Gets or sets a maximum connection rate for this client.
    /// </summary>
    public double? ItsMaxClientRate { get => itsMaxClientRate; set => itsMaxClientRate = value; }

    /// <summary>
    /// Gets or sets a maximum connection rate for this BSSID.
    /// </summary>
    public double ItsMaxBssidRate { get => itsMaxBssidRate; set => itsMaxBssidRate = value; }

    /// <summary>
    /// Gets or sets a Modulation and Coding Scheme.
    /// </summary>
    public ushort? ItsMaxClientMcs { get => itsMaxClientMcs; set => itsMaxClientMcs = value; }

    /// <summary>
    /// Gets or sets a Modulation and coding scheme index.
    /// </summary>
    public ushort ItsMaxBssidMcs { get => itsMaxBssidMcs; set => itsMaxBssidMcs = value; }

    /// <summary>
    /// Gets or sets a number of spatial streams.
    /// </summary>
    public ushort ItsSpatialStreams { get => itsSpatialStreams; set => itsSpatialStreams = value; }

    /// <summary>
    /// Gets or sets a channel width.
    /// </summary>
    public ChannelWidth ItsChannelWidth { get => itsChannelWidth; set => itsChannelWidth = value; }

    /// <summary>
    /// Gets or sets data packet count in this segment.
    /// </summary>
    public int ItsDataPacketCount { get => itsDataPacketCount; set => itsDataPacketCount = value; }

    /// <summary>
    /// Gets or sets retry packet count in this segment.
    /// </summary>
    public int ItsRetryCount { get => itsRetryCount; set => itsRetryCount = value; }

    /// <summary>
    /// Gets or sets a retry percentage in this segment.
    /// </summary>
    public double? ItsRetryPercentage { get => itsRetryPercentage; set => itsRetryPercentage = value; }

    /// <summary>
    /// Gets or sets a maximum signal strength seen in this group.
    /// </summary>
    public int? ItsRssi { get => itsRssi; set => itsRssi = value; }

    /// <summary>
    /// Gets or sets a new noise measured in this group.
    /// </summary>
    public int? ItsNoise { get => itsNoise; set => itsNoise = value; }

    /// <summary>
    /// Gets or sets a signal to noise ratio.
    /// </summary>
    public double? ItsSNR { get => itsSNR; set => itsSNR = value; }

    #endregion Public Properties
  }
}
