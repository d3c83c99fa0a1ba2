namespace RalnoVan.UnilyticsLogger.Enumerations
{
    /// <summary>
    /// Usage events logged by name (the value's name is the event type handed to
    /// IUnilyticsLogger.LogAsync). Only the names its callers use are declared.
    /// </summary>
    public enum UnilyticsEvent
    {
        /// <summary>The Wi-Fi adapter is first seen connected to an access point (060 ChanalyzerWiFiDataDirector).</summary>
        CONNECTED,

        /// <summary>The product started (001 MainForm's start-up work, through <see cref="RalnoVan.UnilyticsLogger.UnilyticsLogger"/>).</summary>
        PRODUCT_STARTED
    }
}
