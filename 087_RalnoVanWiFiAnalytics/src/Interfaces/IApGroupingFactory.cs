using System.Collections.Generic;

namespace RalnoVan.WiFiAnalytics.Interfaces
{
    /// <summary>
    /// Hands out the access point grouping strategies, all of them or the one for a vendor.
    /// </summary>
    public interface IApGroupingFactory
    {
        List<IApGroupingStrategy> GetAllApGroupingStrategies();
        IApGroupingStrategy GetSelectedApGroupingStrategies(string vendor);
    }
}
