using System.IO;

namespace RalnoVan.Core.IO
{
    /// <summary>
    /// A recording file on disk.
    /// </summary>
    public interface IFile
    {
        /// <summary>
        /// Opens the file: for reading when <paramref name="read"/> is true, otherwise created anew
        /// (an older file of the same name is replaced) for writing.
        /// </summary>
        Stream CreateStream(bool read);
    }
}
