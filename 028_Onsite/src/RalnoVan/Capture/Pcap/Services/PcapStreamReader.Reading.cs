using System;
using System.IO;

namespace RalnoVan.Capture.Pcap.Services
{
    /// <summary>
    /// Reading side of <see cref="PcapStreamReader"/>: opens a capture file (or wraps a stream),
    /// reads little- or big-endian values, and keeps positions relative to the record (or block)
    /// being read, as the pcap and pcapng readers expect.
    /// </summary>
    public partial class PcapStreamReader
    {
        private long _recordStart;
        private long _alignmentStart;
        private bool _alignFields;

        public PcapStreamReader()
        {
        }

        /// <summary>
        /// Reads from a stream that the caller already holds, such as a packet received from a device.
        /// </summary>
        public PcapStreamReader(Stream stream)
        {
            Attach(stream);
        }

        /// <summary>
        /// Opens a capture file for reading; false when it cannot be opened.
        /// </summary>
        public bool Open(string fileName)
        {
            Close();
            try
            {
                _myFileInfo = new FileInfo(fileName);
                ItsFileTimeStamp = _myFileInfo.LastWriteTime;
                Attach(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        public void Close()
        {
            if (_myFileReader != null)
            {
                _myFileReader.Close();
            }
            _myFileReader = null;
            _myFileStream = null;
        }

        private void Attach(Stream stream)
        {
            _myFileStream = stream;
            _myFileReader = new BinaryReader(stream);
            ItsFileLength = stream.Length;
            _byteCounter = 0;
            _recordStart = 0;
            _alignFields = false;
        }

        public long ItsFileSize => ItsFileLength;

        /// <summary>
        /// Position from the start of the file.
        /// </summary>
        public long ItsPosition => _myFileStream.Position;

        public double ItsProgress => ItsFileLength == 0 ? 1.0 : _myFileStream.Position / (double)ItsFileLength;

        public DateTime ItsTimestamp => ItsFileTimeStamp;

        /// <summary>
        /// Marks the start of a record (pcap) or block (pcapng); <see cref="Position"/> counts from here.
        /// </summary>
        public void StartRecord()
        {
            _recordStart = _myFileStream.Position;
            _alignFields = false;
        }

        /// <summary>
        /// Position within the current record; setting it moves within the record.
        /// </summary>
        public long Position
        {
            get { return _myFileStream.Position - _recordStart; }
            set
            {
                _myFileStream.Position = _recordStart + value;
                _alignFields = false;
            }
        }

        /// <summary>
        /// Marks the start of a radiotap header: until the position is next set, reads of 2, 4 and 8
        /// bytes are aligned to their size from here, as radiotap fields are.
        /// </summary>
        public void StartRadiotapHeader()
        {
            ResetAlignment();
            _alignFields = true;
        }

        /// <summary>
        /// Marks where field alignment counts from.
        /// </summary>
        public void ResetAlignment()
        {
            _alignmentStart = _myFileStream.Position;
        }

        /// <summary>
        /// Moves to a position from the start of the file.
        /// </summary>
        public void Seek(long position)
        {
            _myFileStream.Position = position;
            _alignFields = false;
        }

        public void Skip(int count)
        {
            _myFileStream.Seek(count, SeekOrigin.Current);
        }

        public byte ReadByte()
        {
            _byteCounter++;
            return _myFileReader.ReadByte();
        }

        /// <summary>
        /// Reads up to <paramref name="count"/> bytes; fewer at the end of the file.
        /// </summary>
        public byte[] ReadBytes(int count)
        {
            if (_alignFields)
            {
                Align(count);
            }
            return Read(count);
        }

        public byte[] ReadAlignedBytes(int count)
        {
            Align(count);
            return Read(count);
        }

        /// <summary>
        /// Reads bytes without moving on, so the fields can be read again one by one.
        /// </summary>
        public byte[] ReadHeaderBytes(int count)
        {
            long position = _myFileStream.Position;
            byte[] bytes = _myFileReader.ReadBytes(count);
            _myFileStream.Position = position;
            return bytes;
        }

        public ushort ReadUInt16(bool bigEndian)
        {
            return (ushort)ReadValue(2, bigEndian);
        }

        public uint ReadUInt32(bool bigEndian)
        {
            return (uint)ReadValue(4, bigEndian);
        }

        public ulong ReadUInt64(bool bigEndian)
        {
            return ReadValue(8, bigEndian);
        }

        private ulong ReadValue(int size, bool bigEndian)
        {
            byte[] bytes = ReadBytes(size);
            if (bytes.Length < size)
            {
                throw new EndOfStreamException();
            }
            ulong value = 0;
            for (int i = 0; i < size; i++)
            {
                int index = bigEndian ? i : size - 1 - i;
                value = (value << 8) | bytes[index];
            }
            return value;
        }

        private byte[] Read(int count)
        {
            byte[] bytes = _myFileReader.ReadBytes(count);
            _byteCounter += bytes.Length;
            return bytes;
        }

        private void Align(int size)
        {
            if (size != 2 && size != 4 && size != 8)
            {
                return;
            }
            long offset = (_myFileStream.Position - _alignmentStart) % size;
            if (offset != 0)
            {
                _myFileStream.Position += size - offset;
            }
        }
    }
}
