using System;
using System.IO;

namespace RalnoVan.Infrastructure.Helpers
{
    /// <summary>
    /// Paths under the current user's local application-data folder.
    /// </summary>
    public static class PathHelpers
    {
        /// <summary>
        /// Joins <paramref name="relativePath"/> to the local application-data folder.
        /// </summary>
        public static string CombineWithLocalAppDataPath(string relativePath)
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), relativePath);
        }
    }
}
