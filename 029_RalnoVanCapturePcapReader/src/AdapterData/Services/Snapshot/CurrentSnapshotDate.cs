using System;

namespace RalnoVan.AdapterData.Services.Snapshot
{
    /// <summary>
    /// Published when a snapshot file is opened: the program's reference date and the time of
    /// the snapshot's first GPS entry.
    /// </summary>
    public class CurrentSnapshotDate
    {
        public DateTime ItsProgramDate { get; }
        public DateTime ItsSnapshotDate { get; }

        public CurrentSnapshotDate(DateTime programDate, DateTime snapshotDate)
        {
            ItsProgramDate = programDate;
            ItsSnapshotDate = snapshotDate;
        }
    }
}
