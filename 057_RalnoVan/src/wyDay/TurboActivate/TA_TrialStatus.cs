namespace wyDay.TurboActivate {
    /// <summary>
    /// Status reported when a trial expires.
    /// </summary>
    public enum TA_TrialStatus : uint {
        /// <summary>
        /// The trial has expired through normal means.
        /// </summary>
        TA_CB_EXPIRED = 0,

        /// <summary>
        /// The trial has expired through "suspicious" means.
        /// </summary>
        TA_CB_EXPIRED_FRAUD = 1
    }
}
