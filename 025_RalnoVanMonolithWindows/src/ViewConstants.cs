namespace RalnoVan.Monolith.Windows {
    /// <summary>
    /// Setting keys and trace formats of the program's views.
    /// </summary>
    public static class ViewConstants {
        /// <summary>
        /// Spelled like the Settings property defaultCaptureDirectory.
        /// </summary>
        public const string ITS_SETTING_KEY_DIRECTORY_CAPTURE_FILE = "defaultCaptureDirectory";
        /// <summary>
        /// The key the save prompt writes when its "don't ask again" box is ticked (Save writes it by name).
        /// </summary>
        public const string SETTING_SAVE_DONT_ASK_AGAIN = "DontSaveAskAgain";
        /// <summary>
        /// {0} the capture file name, {1} the error message.
        /// </summary>
        public const string ITS_PCAP_SAVE_MOVE = "Could not move capture file {0}: {1}";
        public const string ITS_PCAP_SAVE_DELETE = "Could not delete capture file {0}: {1}";
    }
}
