namespace RalnoVan.Controller
{
    /// <summary>
    /// Texts of WifiController, not in this code base: each member hands back an opaque key of
    /// its own (its name).
    /// </summary>
    internal static class WifiControllerResources
    {
        public static string WifiDataModelThreadName => nameof(WifiDataModelThreadName);
    }
}
