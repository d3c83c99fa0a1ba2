using RalnoVan.Inssider.Enums;

namespace RalnoVan.Inssider.Interfaces
{
    /// <summary>
    /// One shared timeframe for all tabs; Sync sets it and ItsTimeframeOption reads the current
    /// value.
    /// </summary>
    public interface ITimeframeSynchronizer
    {
        /// <summary>
        /// Gets the current TimeframeOption.
        /// </summary>
        TimeframeOption ItsTimeframeOption { get; }
        
        /// <summary>
        /// Synchronizes the timeframe between tabs.
        /// </summary>
        /// <param name="timeframe">The timeframe to set.</param>
        void Sync(TimeframeOption timeframe);
    }
}
