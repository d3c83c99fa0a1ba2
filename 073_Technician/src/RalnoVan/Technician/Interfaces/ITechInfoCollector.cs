using System.Collections.Generic;

namespace RalnoVan.Technician.Interfaces
{
    /// <summary>
    /// One source of report fields; its keys must not clash with another collector's.
    /// </summary>
    public interface ITechInfoCollector
    {
        Dictionary<string, string> Collect();

        bool CanCollect();
    }
}
