using System.IO;
using System.Linq;
using RalnoVan.Model.Interface;

namespace RalnoVan.Model
{
    /// <summary>
    /// Read a file from the hard drive based upon a file path.
    /// </summary>
    public class StreamReader : System.IO.StreamReader, IStreamReader
    {
        /// <summary>
        /// Opens the file at path for reading; the base constructor throws if it is missing.
        /// </summary>
        public StreamReader(string path)
            : base(path)
        {
        }
    }
}
