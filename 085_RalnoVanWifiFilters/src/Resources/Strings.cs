namespace RalnoVan.Wifi.Filters.Resources
{
    /// <summary>
    /// Texts of the Wi-Fi filter bar, not in this code base: each member hands back an opaque key
    /// of its own (its name).
    /// </summary>
    internal static class Strings
    {
        public static string Text80211a => nameof(Text80211a);

        public static string Text80211ac => nameof(Text80211ac);

        public static string Text80211ax => nameof(Text80211ax);

        public static string Text80211b => nameof(Text80211b);

        public static string Text80211be => nameof(Text80211be);

        public static string Text80211g => nameof(Text80211g);

        public static string Text80211n => nameof(Text80211n);

        public static string TextChannelBandAll => nameof(TextChannelBandAll);

        public static string TextChannelBandFiveGHz => nameof(TextChannelBandFiveGHz);

        public static string TextChannelBandSixGHz => nameof(TextChannelBandSixGHz);

        public static string TextChannelBandTwoDotFourGHz => nameof(TextChannelBandTwoDotFourGHz);

        public static string TextDbm => nameof(TextDbm);

        public static string TextFilterSsidVendorHidden => nameof(TextFilterSsidVendorHidden);

        public static string TextFilterTypeAll => nameof(TextFilterTypeAll);

        public static string TextMacAddressLocal => nameof(TextMacAddressLocal);

        public static string TextPhyAll => nameof(TextPhyAll);

        public static string TextSecurityAll => nameof(TextSecurityAll);

        public static string TextSecurityOpen => nameof(TextSecurityOpen);

        public static string TextSecurityWep => nameof(TextSecurityWep);

        public static string TextSecurityWpa2Enterprise => nameof(TextSecurityWpa2Enterprise);

        public static string TextSecurityWpa2Personal => nameof(TextSecurityWpa2Personal);

        public static string TextSecurityWpa3Enterprise => nameof(TextSecurityWpa3Enterprise);

        public static string TextSecurityWpa3Personal => nameof(TextSecurityWpa3Personal);

        public static string TextSecurityWpaEnterprise => nameof(TextSecurityWpaEnterprise);

        public static string TextSecurityWpaPersonal => nameof(TextSecurityWpaPersonal);

        public static string TextSignal => nameof(TextSignal);

        public static string TextSignalAll => nameof(TextSignalAll);
    }
}
