using RalnoVan.Inssider.Enums;

namespace RalnoVan.Inssider.Interfaces
{
    /// <summary>
    /// The older names the timeframe menu (049 TimeframeMenu) uses for the timeframe synchronizer.
    /// </summary>
    public static class TimeframeSynchronizerNames
    {
        extension(ITimeframeSynchronizer timeframeSynchronizer)
        {
            public TimeframeOption GetTimeFrameOption()
            {
                return timeframeSynchronizer.ItsTimeframeOption;
            }

            public void SetSelectedTimeframe(TimeframeOption timeframe)
            {
                timeframeSynchronizer.Sync(timeframe);
            }
        }
    }
}
