using RalnoVan.WiFiAnalytics.Interfaces;
using System.IO;

/// <summary>
/// This class is a binary writer over a file stream.
/// It is used for writing PCAP like files.
/// </summary>
internal sealed class FileBinaryWriter : BinaryWriter, IBinaryWriter
{
    /// <summary>
    /// Disposing this writer also closes the file stream passed in.
    /// </summary>
    public FileBinaryWriter(FileStream file) : base(file)
    {
    }
}
