using System;

namespace RalnoVan.Technician.Interfaces
{
    /// <summary>
    /// Times a technician session from its first start; ToString prints the start-end range.
    /// </summary>
    public interface ITechStatsTimeTracker
    {
        DateTime ItsStartTime { get; }

        DateTime ItsEndTime { get; }

        DateTime Start();
    }
}
