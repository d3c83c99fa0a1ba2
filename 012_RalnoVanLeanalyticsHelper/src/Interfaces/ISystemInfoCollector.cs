using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Leanalytics.Helper.Interfaces
{
    /// <summary>
    /// Implementing this interface gives your application the ability to submit info such as operating system and environment.
    /// </summary>
    public interface ISystemInfoCollector
    {
        /// <summary>
        /// Collect info about this system and put it in the session.SystemInfo dictionary.
        /// </summary>
        /// <param name="session"></param>
        void CollectSystemInfo(ISession session);
    }
}
