/*
 * Keeps the open stream and its BinaryReader together with file metadata (link-layer type, header
 * sub-version, length and timestamp) and a running byte count. Position and percentage are read
 * live from the stream, so they reflect every read or seek.
 */
using System;
using System.IO;
using System.Net.NetworkInformation;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.Capture.Pcap.Services
{
    /// <summary>
    /// Class for handling the loading of pcap files into Inssider
    /// </summary>
    public partial class PcapStreamReader
    {
        private Stream _myFileStream = null;
        private BinaryReader _myFileReader = null;

        private int _linkLayerType;
        private FileInfo _myFileInfo;

        private int _headerSubVersion;

        private long _byteCounter;
        private DateTime _fileTimeStamp;

        /// <summary>
        /// Divides by ItsFileLength, so a zero length gives NaN or infinity.
        /// </summary>
        public double ItsFilePositionPercentage => ItsFilePosition / (double)ItsFileLength;

        public long ItsFileLength { get; private set; }

        public long ItsFilePosition => _myFileStream.Position;

        public DateTime ItsFileTimeStamp { get; private set; }
        public long ItsByteCounter => _byteCounter;
    }
}
