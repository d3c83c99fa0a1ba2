namespace RalnoVan.Monolith.Windows {
    /// <summary>
    /// Texts the program's views show.
    /// </summary>
    public static class TextResources {
        public const string ITS_LOCALIZE_VS_FILTER = "Capture files (*.pcap)|*.pcap|All files (*.*)|*.*";
        /// <summary>
        /// {0} the path the capture could not be saved to.
        /// </summary>
        public const string ITS_LOCALIZE_VS_ERROR_FORMAT = "The capture could not be saved to {0}.";
        public const string ITS_LOCALIZE_VS_SUCCESS = "Success";
        public const string ITS_LOCALIZE_WIDE_FILE_SAVED = "The capture file was saved.";
        public const string ITS_LOCALIZE_TM_OPEN_NOW = "Open now";
        public const string ITS_LOCALIZE_WARNING = "Warning";
        public const string ITS_LOCALIZE_TEMPORARY_FOLDER_BLOCKED = "Windows' controlled folder access keeps this program from saving its captures; allow it in Windows Security.";
    }
}
