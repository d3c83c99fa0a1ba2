namespace RalnoVan.Infrastructure.Windows.Properties
{
    /// <summary>
    /// The infrastructure's menu texts (its generated resource class and .resx are not in this code
    /// base): a short plain wording for each key its callers read.
    /// </summary>
    internal static class Strings
    {
        internal static string MenuItem_FILE => "File";
        internal static string MenuItem_EXIT => "Exit";
        internal static string MenuItem_HELP => "Help";
        internal static string MenuItem_CHECK_UPDATE => "Check for Updates";
        internal static string MenuItem_VIEW => "View";
    }
}
