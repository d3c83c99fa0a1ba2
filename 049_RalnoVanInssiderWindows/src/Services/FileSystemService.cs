using System;
using System.IO;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// Where the program keeps its data files: beside the program, as the client metadata file
    /// service keeps ClientAlias.csv.
    /// </summary>
    public static class FileSystemService
    {
        public static string GetFullDataFilePath(string fileName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }
    }
}
