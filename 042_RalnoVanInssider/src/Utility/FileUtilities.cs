using System.IO;

namespace RalnoVan.Inssider.Utility
{
    /// <summary>
    /// File checks the Windows services make.
    /// </summary>
    public static class FileUtilities
    {
        public static bool FileExistsAtLocation(string path)
        {
            return File.Exists(path);
        }
    }
}
