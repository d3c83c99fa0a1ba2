/*
 * Carries one sweep of readings as a block. A 15-byte header holds the total length, node id, a
 * type byte and a timestamp split into seconds and microseconds since SweepData.Epoch, followed by
 * the raw sample bytes. The Data getter encodes the Id and Sweep set through the constructors or
 * properties. The byte-array constructor decodes a received block back into an Id and a new
 * SweepData. Length and Data both read Sweep, so it must be set before either is used.
 */
using System;
using Ralnovan.Core.IO;

namespace Ralnovan.WiSpy
{
    public class SweepBlock : NetworkBlock
    {
        public const int LEN = 0;
        public const int ID = 2;
        public const int TYPE = 6;
        public const int START_SEC = 7;
        public const int START_USEC = 11;
        public const int DATA = 15;

        private uint _id;
        private SweepData _sweep;

        public override int Length
        {
            get 
            {
                return DATA + (int)_sweep.Count;
            }
        }
        public uint Id
        {
            get { return _id; }
            set { _id = value; }
        }
        public SweepData Sweep
        {
            get { return _sweep; }
            set { _sweep = value; }
        }

        public override byte[] Data
        {
            get 
            {
                byte[] data = new byte[DATA + _sweep.Count];
                NetworkMessageFactory.uintToByteArray(ref data, (uint)data.Length, LEN, 2); // msg len
                NetworkMessageFactory.uintToByteArray(ref data, Id, ID, 4); // id of the node
                data[TYPE] = 0x01; // only expecting to send regular sweep updates back

                // Seconds are truncated from TotalSeconds, and the microsecond field holds whole
                // milliseconds times 1000, so sub-millisecond precision is lost. For a timestamp
                // 5.1234 s after Epoch, this writes 5 and 123000.
                TimeSpan relativeDate = this.Sweep.Timestamp - Ralnovan.Core.IO.SweepData.Epoch;
                uint secPart = (uint)relativeDate.TotalSeconds;
                uint msPart = (uint)((relativeDate.Milliseconds) * 1000);

                NetworkMessageFactory.uintToByteArray(ref data, secPart, START_SEC, 4); // start time (in seconds)
                NetworkMessageFactory.uintToByteArray(ref data, msPart, START_USEC, 4); // us since start time
                Array.Copy(_sweep.Data, 0, data, DATA, _sweep.Count);
                return data;
            }
        }

        public SweepBlock()
        {
            Type = NetworkBlock.BlockType.Sweep;
        }
        public SweepBlock(uint id, SweepData sweep)
        {
            Type = NetworkBlock.BlockType.Sweep;
            _id = id;
            _sweep = sweep;
        }
        public SweepBlock(byte[] data)
        {
            Type = NetworkBlock.BlockType.Sweep;
            if (data == null)
                throw new ArgumentNullException("data");
            // Needs at least the full header; the type byte is never read back.
            if (data.Length < SweepBlock.DATA)
                throw new ArgumentException("Sweep block is shorter than its header.", "data");
            this.Id = NetworkMessageFactory.bytesToUint(data, ID);
            uint secPart = NetworkMessageFactory.bytesToUint(data, START_SEC);
            uint msPart = NetworkMessageFactory.bytesToUint(data, START_USEC);
            // Integer division turns microseconds into whole milliseconds, so 123456 becomes 123
            // ms.
            DateTime dt = Ralnovan.Core.IO.SweepData.Epoch.AddSeconds(secPart).AddMilliseconds((double)(msPart / 1000));
            // The declared total length in the first two bytes sets the sample count. With a
            // declared 115 in a 120-byte array, 100 samples are copied and the last 5 bytes are
            // ignored.
            int len = (int)NetworkMessageFactory.bytesToUint(data[0], data[1]) - SweepBlock.DATA;
            if (len < 0 || len > data.Length - SweepBlock.DATA)
                throw new ArgumentException("Sweep block length does not match the received data.", "data");
            byte[] d = new byte[len];
            Array.Copy(data, SweepBlock.DATA, d, 0, len);
            SweepData s = new SweepData(d, dt);
            this.Sweep = s;
        }
    }
}
