namespace RalnoVan.UserOnboarding
{
    /// <summary>
    /// Shared names and constants for this module, kept in one place so views and composers agree.
    /// </summary>
    internal static class UserOnboardingMagicStrings
    {
        /// <summary>
        /// All region names related to this module.
        /// </summary>
        internal static class RegionNames
        {
            /// <summary>
            /// Must match the region name declared on the card view, or content has nowhere to go.
            /// </summary>
            internal const string CardContentRegionName = "CardContentRegion";
        }

        /// <summary>
        /// All the sort orders of the cards in the card banner.
        /// </summary>
        internal static class CardSortOrder
        {
            /// <summary>
            /// Gaps of five leave room to insert new cards between existing ones; Highest sits well
            /// apart at 100.
            /// </summary>
            internal const int Lowest = 15;
            internal const int Low = 20;
            internal const int Medium = 25;
            internal const int Normal = 30;
            internal const int High = 35;
            internal const int Higher = 40;
            internal const int Highest = 100;
        }
    }
}
