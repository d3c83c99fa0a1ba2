namespace wyDay.TurboActivate {
    /// <summary>
    /// Flags for the date check.
    /// </summary>
    [System.Flags]
    public enum TA_DateCheckFlags : uint {
        /// <summary>
        /// Checks that the date has not expired.
        /// </summary>
        TA_HAS_NOT_EXPIRED = 0x01
    }
}
