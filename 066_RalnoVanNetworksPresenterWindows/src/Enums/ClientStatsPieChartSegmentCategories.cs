/*
 * Segment categories for a client statistics pie chart: 2.4 GHz and UNII bands plus a retry split,
 * with implicit values zero to nine.
 */
namespace RalnoVan.NetworksPresenter.Windows.Enums {
    public enum ClientStatsPieChartSegmentCategories {
        TwoFourGHzBand,
        Unii1Band,
        Unii2Band,
        Unii3Band,
        /// <summary>
        /// Retry and NonRetry take values 4 and 5, so Unii5Band starts at 6.
        /// </summary>
        Retry,
        NonRetry,
        Unii5Band,
        Unii6Band,
        Unii7Band,
        Unii8Band
    }
}
