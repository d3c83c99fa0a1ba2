/*
 * Serializes a sweep as a 15-byte header followed by one byte per sample. The header holds the
 * total length, the id, a sweep type byte and the timestamp as seconds plus microseconds since
 * SweepData.Epoch. The byte[] constructor reads the same layout back and rebuilds a SweepData with
 * the decoded timestamp.
 */
using System;
using RalnoVan.Core.IO;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy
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
            // Length and Data both read Sweep, so a block made with the parameterless constructor
            // needs Sweep assigned before either is used.
            get { return DATA + _sweep.Count; }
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
                NetworkMessageFactory.uintToByteArray(ref data, (uint) data.Length, 0, 2);
                NetworkMessageFactory.uintToByteArray(ref data, Id, ID, 4);
                
                // The type byte is always 1, the value of SweepType.Current.
                data[6] = 1; //sweep type
                
                TimeSpan time = Sweep.ItsTimestamp - SweepData.Epoch;
                uint secs = (uint) time.TotalSeconds;
                // Microseconds come only from the Milliseconds component, so sub-millisecond
                // precision is dropped. For example, 2.5 s after the epoch gives secs 2 and micro
                // 500000.
                uint micro = (uint) (time.Milliseconds*1000);
                
                NetworkMessageFactory.uintToByteArray(ref data, secs, 7, 4);
                NetworkMessageFactory.uintToByteArray(ref data, micro, 11, 4);
                Array.Copy(Sweep.ToArray(), 0, data, DATA, Sweep.Count);

                return data;
            }
        }

        public SweepBlock()
        {
            Type = BlockType.Sweep;
        }

        public SweepBlock(uint id, SweepData sweep)
        {
            Type = BlockType.Sweep;
            _id = id;
            _sweep = sweep;
        }

        public SweepBlock(byte[] data)
        {
            Type = BlockType.Sweep;

            Id = NetworkMessageFactory.bytesToUint(data, ID);
            
            uint secs = NetworkMessageFactory.bytesToUint(data, START_SEC);
            uint usecs = NetworkMessageFactory.bytesToUint(data, START_USEC);

            // usecs / 1000 is integer division, so the timestamp is rebuilt to whole milliseconds.
            DateTime timestamp = SweepData.Epoch.AddSeconds(secs).AddMilliseconds(usecs/1000);

            // The payload length is the declared length minus the header, clamped to what the
            // array actually holds and to zero. For example, a declared length of 100 in a 60-byte
            // array yields 45 sample bytes.
            int len = (int) NetworkMessageFactory.bytesToUint(data[0], data[1]) - DATA;
            if (len > data.Length - DATA)
                len = data.Length - DATA;
            if (len < 0)
                len = 0;
            byte[] sweepData = new byte[len];
            Array.Copy(data, DATA, sweepData, 0, len);

            Sweep = new SweepData(sweepData, timestamp);
        }
    }
}
