namespace RalnoVan.Inssider.Cloud.Models
{
  using RalnoVan.Infrastructure.ViewModels;

  using Newtonsoft.Json;
  using System.Collections.Generic;

  /// <summary>
  /// Room data type that stores the data for Rooms added/changed/deleted after the last posted session
  /// </summary>
  public class Room : NotificationObject
  {
    /// <summary>
    /// Room state; change notification comes from NotificationObject.
    /// </summary>
    private int? roomId;

    private bool itsHasBeenScannedFlag;

    private RoomSnapshot itsRoomSnapshot;

    private int itsId;

    private string itsName;

    private bool itsIsNewRoomFlag;

    private double? itsConnectedDataRate;

    private PingResult itsLocalGatewayTest;

    private List<PingResult> itsPingedDomains;

    private ulong? itsConnectedBssidMacAddressUlongValue;

    /// <summary>
    /// Gets or sets the room identifier.
    /// </summary>
    /// <value>
    /// The room identifier.
    /// </value>
    [JsonProperty("room_id", Required = Required.Always)]
    public int ItsId { get; set; }

    /// <summary>
    /// Gets or sets the name of the room
    /// </summary>
    /// <value>
    /// The name of the room.
    /// </value>
    [JsonProperty("room_name", Required = Required.Always)]
    public string ItsName { get; private set; }

    /// <summary>
    /// The properties below are local scan state and never serialized.
    /// </summary>
    [JsonIgnore]
    public bool ItsHasBeenScannedFlag { get; set; }

    /// <summary>
    /// Gets or sets the last rssi.
    /// </summary>
    /// <value>
    /// The last rssi.
    /// </value>
    [JsonIgnore]
    public int? ItsLastRssi { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether [new room flag].
    /// </summary>
    /// <value>
    /// <c>true</c> if [new room flag]; otherwise, <c>false</c>.
    /// </value>
    [JsonIgnore]
    public bool ItsIsNewRoomFlag { get; set; }

    /// <summary>
    /// Gets or sets the connected data rate.
    /// </summary>
    /// <value>
    /// The connected data rate.
    /// </value>
    [JsonIgnore]
    public double? ItsConnectedDataRate { get; set; }

    [JsonIgnore]
    public PingResult ItsLocalGatewayTest { get; set; }

    [JsonIgnore]
    public List<PingResult> ItsPingedDomains { get; set; }

    /// <summary>
    /// Gets or sets the connected BSSID.
    /// </summary>
    [JsonIgnore]
    public ulong? ItsConnectedBssidMacAddressUlongValue { get; set; }

    /// <summary>
    /// The snapshot stays local; snapshots go to the cloud in Session.room_snapshots instead.
    /// </summary>
    [JsonIgnore]
    public RoomSnapshot ItsRoomSnapshot { get; set; }
  }
}
