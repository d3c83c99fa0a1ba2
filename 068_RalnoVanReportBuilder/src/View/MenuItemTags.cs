namespace RalnoVan.ReportBuilder.View
{
    /// <summary>
    /// Tags of the side bar's menu items that are not text styles; each is an opaque key of its own
    /// (its name).
    /// </summary>
    public static class MenuItemTags
    {
        public static string AddPicture => nameof(AddPicture);
        public static string NewCustomText => nameof(NewCustomText);
        public static string CustomBlocks => nameof(CustomBlocks);
        public static string ManageCustomBlocks => nameof(ManageCustomBlocks);
        public static string NewReport => nameof(NewReport);
        public static string OpenReport => nameof(OpenReport);
        public static string ImportReport => nameof(ImportReport);
        public static string SaveReport => nameof(SaveReport);
        public static string SaveReportAs => nameof(SaveReportAs);
        public static string ExportReport => nameof(ExportReport);
    }
}
