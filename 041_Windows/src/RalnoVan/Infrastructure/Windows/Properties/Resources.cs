namespace RalnoVan.Infrastructure.Windows.Properties
{
    /// <summary>
    /// The infrastructure's resource strings (its generated resource class and .resx are not in this
    /// code base): a short plain wording for each key its callers read.
    /// </summary>
    internal static class Resources
    {
        internal static string TASKBAR_NAV_ERROR_CAPTION => "Navigation Error";
    }
}
