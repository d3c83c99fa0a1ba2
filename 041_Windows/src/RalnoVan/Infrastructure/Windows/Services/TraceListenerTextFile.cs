using System.Diagnostics;
using System.IO;

namespace RalnoVan.Infrastructure.Windows.Services
{
    /// <summary>
    /// Appends trace output to a text file, creating its folder first.
    /// </summary>
    public class TraceListenerTextFile : TextWriterTraceListener
    {
        public TraceListenerTextFile(string path) : base(Open(path))
        {
        }

        private static StreamWriter Open(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return new StreamWriter(path, true) { AutoFlush = true };
        }
    }
}
