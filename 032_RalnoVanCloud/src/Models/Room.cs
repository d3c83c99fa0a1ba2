/*
 * Represents a site room whose id and name come from JSON, plus scan and network-test results kept
 * only in memory. The setters for the scanned flag, last RSSI and snapshot call
 * RaisePropertyChanged only when the new value differs from the stored one.
 */
using System.Collections.Generic;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Cloud.Models;
using Newtonsoft.Json;

namespace RalnoVan.Cloud.Models
{
  public partial class Room : NotificationObject
  {
    private int? itsLastRSSI;
    private bool itsHasBeenScannedFlag;
    private RoomSnapshot itsRoomSnapshot;

    [JsonIgnore]
    public bool ItsHasBeenScannedFlag
    {
      get { return itsHasBeenScannedFlag; }
      set
      {
        if (value == itsHasBeenScannedFlag)
          return;

        itsHasBeenScannedFlag = value;
        RaisePropertyChanged(() => ItsHasBeenScannedFlag);
      }
    }
    [JsonProperty("room_id", Required = Required.Always)]
    public int ItsId { get; set; }
    /// <summary>
    /// ItsName has a private setter, so after construction only this class can change it.
    /// </summary>
    [JsonProperty("room_name", Required = Required.Always)]
    public string ItsName { get; private set; }
    [JsonIgnore]
    public int? ItsLastRssi
    {
      get { return itsLastRSSI; }
      set
      {
        // Comparing nullables treats null and null as equal, so clearing an RSSI that is already
        // empty raises nothing.
        if (value == itsLastRSSI)
          return;
        itsLastRSSI = value;
        RaisePropertyChanged(() => ItsLastRssi);
      }
    }
    [JsonIgnore] 
    public bool ItsIsNewRoomFlag { get; set; }
    [JsonIgnore]
    public double? ItsConnectedDataRate { get; set; }
    [JsonIgnore]
    public PingResult ItsLocalGatewayTest { get; set; }
    [JsonIgnore]
    public List<PingResult> ItsPingedDomains { get; set; }
    [JsonIgnore]
    public ulong? ItsConnectedBssidMacAddressUlongValue { get; set; }
    [JsonIgnore]
    public RoomSnapshot ItsRoomSnapshot
    {
      get { return itsRoomSnapshot; }
      set
      {
        // Snapshots are compared with ==, so assigning the same instance again raises nothing.
        if (value == itsRoomSnapshot)
          return;
        itsRoomSnapshot = value;
        RaisePropertyChanged(() => ItsRoomSnapshot);
      }
    }

    public Room(int id, string name)
    {
      ItsId = id;
      ItsName = name;
    }

    /// <summary>
    /// Returns ItsName, which is null if the room was built with a null name.
    /// </summary>
    public override string ToString()
    {
      return ItsName;
    }
  }
}
