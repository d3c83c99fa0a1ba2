using RalnoVan.Infrastructure.Helpers;

namespace RalnoVan.WiFiAnalytics.Services
{
    public partial class AnonymousInfoService
    {
        /// <summary>
        /// The local copy of a list: "{name}.txt" in the user's local application-data folder (as
        /// OuiFileVendorGenerator keeps its local OUI file).
        /// </summary>
        private string GetPath(string fileName)
        {
            return PathHelpers.CombineWithLocalAppDataPath(fileName + ".txt");
        }
    }
}
