using System.IO;

namespace RalnoVan.Model
{
    /// <summary>
    /// The copy 062's recording database backs a file up with before it upgrades it.
    /// </summary>
    public sealed partial class FileManager
    {
        /// <summary>
        /// Copies the file; with overwrite false an existing destination is kept and the copy fails.
        /// </summary>
        public static bool SaveFileAs(string source, string destination, bool overwrite)
        {
            try
            {
                File.Copy(source, destination, overwrite);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
