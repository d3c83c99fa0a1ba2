namespace RalnoVan.WiSpy.Configs
{
    /// <summary>
    /// Firmware limits used to tell hardware revisions apart.
    /// </summary>
    public static class HwVersion
    {
        /// <summary>
        /// Highest firmware version of a first revision. The value is not part of this code base;
        /// it stands at the maximum, so every firmware counts as the first revision.
        /// </summary>
        public const ushort TransitionFwVersion = ushort.MaxValue;
    }
}
