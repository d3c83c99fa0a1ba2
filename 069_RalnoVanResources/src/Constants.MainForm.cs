namespace RalnoVan.Resources
{
    /// <summary>
    /// The settings names and menu tags the main form reads and writes (hidden in this code base):
    /// each an opaque key of its own, its member name, so each stays distinct and stable.
    /// </summary>
    public static partial class Constants
    {
        public static string DATA_STORE_KEY_NAME => nameof(DATA_STORE_KEY_NAME);
        public static string DEFAULT_DATA_STORE_KEY => nameof(DEFAULT_DATA_STORE_KEY);
        public static string DATA_STORE_COUNT_KEY => nameof(DATA_STORE_COUNT_KEY);
        public static string NEW_SESSION_TAG => nameof(NEW_SESSION_TAG);
        public static string SWAP_SESSION_TAG => nameof(SWAP_SESSION_TAG);
        public static string RESCAN_DEVICES_TAG => nameof(RESCAN_DEVICES_TAG);
        public static string SPLIT_SESSIONS_TAG => nameof(SPLIT_SESSIONS_TAG);
        public static string LOCATION => nameof(LOCATION);
        public static string SIZE => nameof(SIZE);
        public static string WINDOW_STATE_SETTING => nameof(WINDOW_STATE_SETTING);
    }
}
