using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Leanalytics.Helper.Interfaces
{
    /// <summary>
    /// Get info about the app, such as version number, name, how was it installed, that sort of thing.
    /// The idea is that the app's usage might be affected by its version, or might require different behavior in different versions. 
    /// Also useful for diagnosing crashes as well.
    /// </summary>
    public interface IProductInfoCollector
    {
        /// <summary>
        /// Collect product version info and put it in the session.ProductInfo
        /// </summary>
        /// <param name="session"></param>
        void CollectProductInfo(ISession session);
    }
}
