namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    /// <summary>
    /// The airtime box plot's limits.
    /// </summary>
    public static class MedianBoxPlotDrawingVisual
    {
        /// <summary>
        /// Airtime in percent above which a channel's median (or upper quartile) counts as busy;
        /// the channel airtime box plot series colours its boxes by the same limit.
        /// </summary>
        public const int WARN_VALUE_MEDIAN = 20;
    }
}
