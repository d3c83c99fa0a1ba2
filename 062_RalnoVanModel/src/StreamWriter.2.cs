/*
 * Wraps the framework's StreamWriter so that file- or stream-backed text writers can be used
 * wherever Interface.IStreamWriter is expected.
 */
using System.IO;
using System.Text;

namespace RalnoVan.Model
{
    /// <summary>
    /// Declares no members of its own, so all writing behaviour is inherited unchanged from
    /// System.IO.StreamWriter.
    /// </summary>
    public class StreamWriter : System.IO.StreamWriter, Interface.IStreamWriter
    {
        public StreamWriter(string path) : base(path) { }
        /// <summary>
        /// When append is false, an existing file at path is overwritten rather than extended.
        /// </summary>
        public StreamWriter(string path, bool append) : base(path, append) { }
        public StreamWriter(string path, bool append, Encoding encoding) : base(path, append, encoding) { }
        public StreamWriter(Stream stream) : base(stream) { }
        public StreamWriter(Stream stream, Encoding encoding) : base(stream, encoding) { }
        public StreamWriter(Stream stream, Encoding encoding, int bufferSize) : base(stream, encoding, bufferSize) { }
    }
}
