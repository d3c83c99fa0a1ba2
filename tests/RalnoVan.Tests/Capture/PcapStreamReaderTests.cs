using System;
using System.Collections.Generic;
using System.IO;
using RalnoVan.Capture.Pcap.Services;
using Xunit;

namespace RalnoVan.Tests.Capture
{
    /// <summary>
    /// The reading layer under the pcap "scanner" (029 PcapScannerService): capture files made
    /// here are walked record by record as that scanner walks them.
    /// </summary>
    public class PcapStreamReaderTests : IDisposable
    {
        private static readonly byte[] FrameA = { 0x80, 0x00, 0x00, 0x00, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x01, 0x02 };
        private static readonly byte[] FrameB = { 0x40, 0x00, 0x3A, 0x01, 0x11, 0x22, 0x33 };
        private readonly List<string> _files = new List<string>();

        public void Dispose()
        {
            foreach (string file in _files)
            {
                File.Delete(file);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ReadsFramesOfPcapInEitherByteOrder(bool bigEndian)
        {
            string file = Write(".pcap", w =>
            {
                Put(w, bigEndian, 0xA1B2C3D4u);
                Put(w, bigEndian, (ushort)2);
                Put(w, bigEndian, (ushort)4);
                Put(w, bigEndian, 0u);
                Put(w, bigEndian, 0u);
                Put(w, bigEndian, 65535u);
                Put(w, bigEndian, 127u);
                foreach (byte[] frame in new[] { FrameA, FrameB })
                {
                    Put(w, bigEndian, 1700000000u);
                    Put(w, bigEndian, 5u);
                    Put(w, bigEndian, (uint)frame.Length);
                    Put(w, bigEndian, (uint)frame.Length);
                    w.Write(frame);
                }
            });

            var reader = new PcapStreamReader();
            Assert.True(reader.Open(file));
            uint magic = reader.ReadUInt32(false);
            reader.Skip(-4);
            Assert.Equal(bigEndian ? 0xD4C3B2A1u : 0xA1B2C3D4u, magic);

            bool little = magic == 0xA1B2C3D4u;
            reader.ReadBytes(20);
            Assert.Equal(127u, reader.ReadUInt32(!little));

            var frames = new List<byte[]>();
            while (reader.ItsPosition + 16 <= reader.ItsFileSize)
            {
                reader.StartRecord();
                reader.Skip(8);
                uint included = reader.ReadUInt32(!little);
                reader.Position = 16;
                frames.Add(reader.ReadBytes((int)included));
            }
            reader.Close();

            Assert.Equal(new[] { FrameA, FrameB }, frames);
        }

        [Fact]
        public void WalksPcapNgBlocksByTheirOwnLengths()
        {
            string file = Write(".pcapng", w =>
            {
                // section header block, with one option so its length is not the minimum
                w.Write(0x0A0D0D0Au); w.Write(32u); w.Write(0x1A2B3C4Du);
                w.Write((ushort)1); w.Write((ushort)0); w.Write(-1L);
                w.Write(0u); w.Write(32u);
                // interface description block: radiotap
                w.Write(1u); w.Write(20u); w.Write((ushort)127); w.Write((ushort)0); w.Write(65535u); w.Write(20u);
                // enhanced packet block
                int padded = (FrameB.Length + 3) / 4 * 4;
                uint length = (uint)(32 + padded);
                w.Write(6u); w.Write(length); w.Write(0u); w.Write(0u); w.Write(0u);
                w.Write((uint)FrameB.Length); w.Write((uint)FrameB.Length);
                w.Write(FrameB); w.Write(new byte[padded - FrameB.Length]);
                w.Write(length);
            });

            var reader = new PcapStreamReader();
            Assert.True(reader.Open(file));
            var blockTypes = new List<uint>();
            byte[] frame = null;
            while (reader.ItsPosition + 12 <= reader.ItsFileSize)
            {
                reader.StartRecord();
                uint blockType = reader.ReadUInt32(false);
                uint blockLength = reader.ReadUInt32(false);
                blockTypes.Add(blockType);
                if (blockType == 6)
                {
                    reader.Position = 20;
                    uint captured = reader.ReadUInt32(false);
                    reader.Position = 28;
                    frame = reader.ReadBytes((int)captured);
                }
                reader.Position = blockLength - 4;
                Assert.Equal(blockLength, reader.ReadUInt32(false));
            }

            Assert.Equal(new uint[] { 0x0A0D0D0A, 1, 6 }, blockTypes);
            Assert.Equal(FrameB, frame);
        }

        [Fact]
        public void AlignsRadiotapFieldsFromTheHeaderStart()
        {
            // version, pad, length (2), present (4), flags (1), pad (1), channel frequency (2)
            var stream = new MemoryStream(new byte[] { 0, 0, 14, 0, 0x0A, 0, 0, 0, 0x10, 0xEE, 0x6C, 0x09, 0xA0, 0x00 });
            var reader = new PcapStreamReader(stream);
            reader.StartRecord();
            reader.StartRadiotapHeader();
            reader.ReadByte();
            reader.ReadByte();
            Assert.Equal(14, BitConverter.ToUInt16(reader.ReadBytes(2), 0));
            reader.ReadBytes(4);
            Assert.Equal(0x10, reader.ReadByte());
            Assert.Equal(2412, BitConverter.ToUInt16(reader.ReadBytes(2), 0));

            // setting the position ends the header: reads are no longer aligned
            reader.Position = 9;
            Assert.Equal(new byte[] { 0xEE, 0x6C }, reader.ReadBytes(2));
        }

        [Fact]
        public void MissingFileDoesNotOpenAndShortReadsStopAtTheEnd()
        {
            var reader = new PcapStreamReader();
            Assert.False(reader.Open(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pcap")));

            var shortReader = new PcapStreamReader(new MemoryStream(new byte[] { 1, 2, 3 }));
            Assert.Equal(3, shortReader.ReadBytes(16).Length);
            shortReader.Skip(-3);
            Assert.Throws<EndOfStreamException>(() => shortReader.ReadUInt32(false));
        }

        private string Write(string extension, Action<BinaryWriter> write)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
            _files.Add(file);
            using (var writer = new BinaryWriter(File.Create(file)))
            {
                write(writer);
            }
            return file;
        }

        private static void Put(BinaryWriter writer, bool bigEndian, uint value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (bigEndian) Array.Reverse(bytes);
            writer.Write(bytes);
        }

        private static void Put(BinaryWriter writer, bool bigEndian, ushort value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            if (bigEndian) Array.Reverse(bytes);
            writer.Write(bytes);
        }
    }
}
