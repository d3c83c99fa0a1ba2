/*
 * Declares room snapshot handling: list snapshots, take one for a non-null room, remove all of a
 * room's snapshots, or reset.
 */
using System.Collections.Generic;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Inssider.Cloud.Models;

namespace RalnoVan.Inssider.Cloud.Interfaces
{
    public interface IRoomSnapshotService
    {
        List<RoomSnapshot> ItsRoomSnapshots { get; }

        RoomSnapshot TakeSnapshot([NotNull]Room room);
        void RemoveAllSnapshotsOfRoom(Room room);

        void Reset();
    }
}
