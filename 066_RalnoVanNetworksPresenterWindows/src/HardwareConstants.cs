namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// Layout of a stored sweep: the leading bytes some hardware leaves unused.
    /// </summary>
    internal static class HardwareConstants
    {
        /// <summary>The lower 13 bytes of such a sweep hold no reading.</summary>
        public const int ITS_RSSI_UNUSED_BYTES = 13;
    }
}
