using System;

namespace RalnoVan.Model.Interface
{

    /// <summary>
    /// provides an interface to a underlying stream reader used for reading text files
    /// </summary>
    public interface IStreamReader : IDisposable
    {
        /// <summary>
        /// retrieves the line data from the underlying filestream
        /// </summary>
        /// <returns>this returns the read line of data from the file</returns>
        string ReadLine();
    }
}
