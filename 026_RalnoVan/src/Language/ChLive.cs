namespace RalnoVan.Localization
{
    /// <summary>
    /// Hidden-string holder for the Learn tab's topic names: each member answers an opaque key of its
    /// own (its name), which LocalizedValueResolver then looks up.
    /// </summary>
    public static class ChLive
    {
        public static string AMPDU_RETRY_Rates => nameof(AMPDU_RETRY_Rates);
        public static string AP_MENU => nameof(AP_MENU);
        public static string AP_MENU2 => nameof(AP_MENU2);
        public static string AP_MENU3 => nameof(AP_MENU3);
        public static string Additional_Tools => nameof(Additional_Tools);
        public static string Application_Shares => nameof(Application_Shares);
        public static string Audio => nameof(Audio);
        public static string Audio1LowerCase => nameof(Audio1LowerCase);
        public static string Bluetooth => nameof(Bluetooth);
        public static string Bluetooth_Device => nameof(Bluetooth_Device);
        public static string Bluetooth_Devices => nameof(Bluetooth_Devices);
        public static string Bluetooth_Devices_Tab => nameof(Bluetooth_Devices_Tab);
        public static string Bluetooth_Diagnostic => nameof(Bluetooth_Diagnostic);
        public static string Bluetooth_Diagnostics => nameof(Bluetooth_Diagnostics);
        public static string CRITICAL_AIRTIME => nameof(CRITICAL_AIRTIME);
        public static string CRITICAL_CLIENT_AIRTIME_IN_VIDEO_BROADCAST => nameof(CRITICAL_CLIENT_AIRTIME_IN_VIDEO_BROADCAST);
        public static string CRITICAL_CLIENT_AIRTIME_IN_VOICE_COMMUNICATION => nameof(CRITICAL_CLIENT_AIRTIME_IN_VOICE_COMMUNICATION);
        public static string Cell_Isoloation_The_Basics => nameof(Cell_Isoloation_The_Basics);
        public static string Channel => nameof(Channel);
        public static string Channel_Score => nameof(Channel_Score);
        public static string Channel_Summary => nameof(Channel_Summary);
        public static string Channels => nameof(Channels);
        public static string Client_Details => nameof(Client_Details);
        public static string Client_Traffic => nameof(Client_Traffic);
        public static string Config => nameof(Config);
        public static string Configuration => nameof(Configuration);
        public static string Device_Settings => nameof(Device_Settings);
    }
}
