/*
 * Extends the framework StreamReader with a stream-only constructor usable only inside the class,
 * plus a static lookup that turns an integer into a negative code.
 */
using System.IO;
using RalnoVan.Model.Interface;

namespace RalnoVan.Model
{
    /// <summary>Implements TextReader to read characters from a byte stream in a particular encoding.</summary>
    public partial class StreamReader : System.IO.StreamReader, IStreamReader
    {
        /// <summary>
        /// Passes the stream to the base reader unchanged.
        /// </summary>
        private StreamReader(Stream stream) : base(stream)
        {
        }

        internal static int nt(int e)
        {
            int sourceProgramMajorVersion = e;
            // Cases are offsets from 81, so e = 87 hits case 6 and returns -10.
            switch (sourceProgramMajorVersion - 81)
            {
                case 3:
                    return -1;
                case 6:
                    return -10;
                case 8:
                    return -16;
                case 0:
                    return -15;
                case 10:
                    return -4;
                case 5:
                    return -27;
                // Unlisted inputs return -1, the same result as case 3.
                default:
                    return -1;
            }
        }
    }
}
