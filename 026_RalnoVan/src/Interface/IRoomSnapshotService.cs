using RalnoVan.Infrastructure.Properties;
using RalnoVan.Local.Cloud.Models;
using System.Collections.Generic;

namespace RalnoVan.Interface
{
  /// <summary>
  /// Snapshot service can take snapshot of a room.
  /// Return to zero service can reset all the interferers.
  /// Snapshot service can take multiple snapshots.
  /// Latest snapshot is shared on web application.
  /// </summary>
  public interface IRoomSnapshotService
  {
    /// <summary>
    /// Collection of room snapshots those belong to single room.
    /// </summary>
    List<RoomSnapshot> ItsRoomSnapshots { get; }

    /// <summary>
    /// Take snapshot of given room.
    /// </summary>
    /// <param name="room">Room on which we want to take snapshot.</param>
    /// <returns>Reference of snapshot object.</returns>
    RoomSnapshot TakeSnapshot([NotNull]Room room);
  }
}
