using System;
using System.IO;

namespace RalnoVan.Core.IO
{
    /// <summary>
    /// Writes a .wsr recording: the header once, then one record per sweep. All numbers are
    /// little-endian. Header: Version (u16), HardwareVersion (u16), Frequency in kHz (u32),
    /// Resolution in Hz (u32), Samples (u16), AmpOffset and AmpResolution in thousandths of a dBm
    /// (i32, u32), MaxRssi (u16), NotePosition (u32). Record: seconds since
    /// <see cref="SweepData.Epoch"/> (i32), milliseconds (i32), then one byte per sample.
    /// </summary>
    public sealed class DataWriter : IDisposable
    {
        /// <summary>
        /// The header fields; set them before <see cref="WriteHeader"/>.
        /// </summary>
        public sealed class FileHeader
        {
            public ushort Version;
            public ushort HardwareVersion;
            public uint Frequency;
            public uint Resolution;
            public ushort Samples;
            public int AmpOffset;
            public uint AmpResolution;
            public ushort MaxRssi;
            public uint NotePosition;
        }

        private readonly BinaryWriter _writer;
        private readonly FileHeader _header = new FileHeader();

        public DataWriter(Stream stream)
        {
            _writer = new BinaryWriter(stream);
        }

        public FileHeader Header
        {
            get { return _header; }
        }

        public void WriteHeader()
        {
            _writer.Write(_header.Version);
            _writer.Write(_header.HardwareVersion);
            _writer.Write(_header.Frequency);
            _writer.Write(_header.Resolution);
            _writer.Write(_header.Samples);
            _writer.Write(_header.AmpOffset);
            _writer.Write(_header.AmpResolution);
            _writer.Write(_header.MaxRssi);
            _writer.Write(_header.NotePosition);
            _writer.Flush();
        }

        /// <summary>
        /// Writes one sweep; a sweep whose point count is not the header's Samples would make the
        /// records unreadable, so it is refused.
        /// </summary>
        public void WriteData(SweepData data)
        {
            if (data.Count != _header.Samples)
            {
                throw new ArgumentException("Sweep has " + data.Count + " points; the file holds " + _header.Samples + ".", "data");
            }

            _writer.Write(data.ItsSecond);
            _writer.Write(data.ItsMillisecond);
            _writer.Write(data.ToArray());
            _writer.Flush();
        }

        public void Dispose()
        {
            _writer.Close();
        }
    }
}
