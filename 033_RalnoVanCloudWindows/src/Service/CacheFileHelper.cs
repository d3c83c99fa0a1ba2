using RalnoVan.Inssider.Windows.Services;

namespace RalnoVan.Cloud.Windows.Service
{
    /// <summary>
    /// Where the cloud's cache files (the access point metadata and the legacy alias files) are
    /// kept: with the program's other data files.
    /// </summary>
    public static class CacheFileHelper
    {
        public static string GetCacheFilePath(string fileName)
        {
            return FileSystemService.GetFullDataFilePath(fileName);
        }
    }
}
