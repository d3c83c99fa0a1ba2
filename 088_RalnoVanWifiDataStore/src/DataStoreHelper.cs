using System;
using System.Diagnostics;
using System.IO;

namespace RalnoVan.WifiDataStore
{
    /// <summary>
    /// File helpers of the data store.
    /// </summary>
    internal static class DataStoreHelper
    {
        /// <summary>
        /// Copies a file; a failure is traced and reported as false.
        /// </summary>
        internal static bool TryCopyFile(string source, string destination, bool overwrite)
        {
            try
            {
                File.Copy(source, destination, overwrite);
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException || ex is NotSupportedException)
            {
                Trace.WriteLine(ex.ToString());
                return false;
            }
        }
    }
}
