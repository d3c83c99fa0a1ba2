namespace RalnoVan.Inssider.Enums
{
    /// <summary>
    /// Better to define them here just in case we need to pull these out into interface based states later
    /// </summary>
    public enum AlertCategory
    {
        /// <summary>
        /// Members take implicit values from zero, so inserting one in the middle renumbers all
        /// later members.
        /// </summary>
        Security,
        Configuration,
        Signal,
        /// <summary>
        /// The alert service's group of Wi-Fi notifications (042 Services\Alerts\AlertService).
        /// </summary>
        WiFiNotification,

        // The alert icon converters' (066) names for the categories above
        BadSecurity = Security,
        LowSignal = Signal
    }
}
