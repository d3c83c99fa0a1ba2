namespace RalnoVan.Inssider.Enums
{
    /// <summary>
    /// Better to define them here just in case we need to pull these out into interface based states later
    /// </summary>
    public enum AlertType
    {
        /// <summary>
        /// Implicit values from zero; any stored or cast integer depends on this declaration order.
        /// </summary>
        Open,
        Wep,
        LegacyDataRates,
        MismatchedMinDataRates,
        MismatchedSecurity,
        NonStandardChannel,
        LowSignal,
        CrowdedVirtualAps,
        // Names the alert service (042 Services\Alerts\AlertService) uses.
        HmdAccessPointUsesOpenSecurity = Open,
        HmdAccessPointUsesWepSecurity = Wep,
        HmdSupportsLegacyRates = LegacyDataRates,
        HmdUsesDisparateMinDataRates = MismatchedMinDataRates,
        HmdUsesMismatchedSecurity = MismatchedSecurity,
        HmdUsingNonStandardChannel = NonStandardChannel,
        HmdHasLowSignal = LowSignal,
        HmdsUsingTooManyVirtualEssids = CrowdedVirtualAps
    }
}
