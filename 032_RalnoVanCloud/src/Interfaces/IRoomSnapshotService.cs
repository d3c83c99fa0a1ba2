/*
 * Declares snapshot tracking for rooms: take a snapshot of a room, list snapshots, remove one
 * room's snapshots, or reset all.
 */
using System.Collections.Generic;
using RalnoVan.Cloud.Models;
using RoomSnapshot = RalnoVan.Inssider.Cloud.Models.RoomSnapshot;
using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Cloud.Interfaces
{
    public interface IRoomSnapshotService
    {
        List<RoomSnapshot> ItsRoomSnapshots { get; }

        RoomSnapshot TakeSnapshot([NotNull] Room room);
        void RemoveAllSnapshotsOfRoom(Room room);
        void Reset();
    }
}
