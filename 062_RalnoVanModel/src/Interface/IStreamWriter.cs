using System;

namespace RalnoVan.Model.Interface
{
    /// <summary>
    /// provides an interface to a underlying stream writer for use in writing text files
    /// </summary>
    public interface IStreamWriter: IDisposable
    {
        /// <summary>
        /// writes a line of text to the file stream
        /// </summary>
        /// <param name="value">the string value to write</param>
        void WriteLine(string value);
    }
}
