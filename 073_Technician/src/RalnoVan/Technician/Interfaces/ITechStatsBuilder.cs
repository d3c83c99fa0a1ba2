using System.Collections.Generic;

namespace RalnoVan.Technician.Interfaces
{
    /// <summary>
    /// Builds the flat record of a technician report.
    /// </summary>
    public interface ITechStatsBuilder
    {
        bool CanBuild();

        Dictionary<string, string> Build();
    }
}
