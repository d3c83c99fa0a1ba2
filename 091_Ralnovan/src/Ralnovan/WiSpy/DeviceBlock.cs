/*
 * Converts a device description to and from a fixed-size byte block. Each offset constant is the
 * previous field's offset plus that field's size, and both the byte-array constructor and the Data
 * getter use them. Parsing reads the hardware type, flags, id, name, amplitude scaling, maximum
 * RSSI and the current sweep settings. Serialising writes the same values and puts the start
 * frequency, resolution and point count into both the default and the current slots. Integer
 * conversions go through NetworkMessageFactory helpers.
 */
using System;

namespace Ralnovan.WiSpy
{
    public class DeviceBlock:NetworkBlock
    {
        public override int Length
        {
            get
            {
                // NUM_PTS is 294, so the block is always 296 bytes and keeps the full 256-byte
                // name area whatever the name's length.
                return NUM_PTS + sizeof(UInt16);
            }
        }

        /// <summary>
        /// Resulting offsets: LEN 0, VERSION 2, FLAGS 3, ID 5, NAME_LEN 9, NAME 10, AMP_OFFSET 266,
        /// AMP_RES 270, MAX_RSSI 274, DEF_START_KHZ 276, DEF_RES_HZ 280, DEF_NUM_PTS 284, START_KHZ
        /// 286, RES_HZ 290, NUM_PTS 294. Changing one size shifts every later field.
        /// </summary>
        public const int LEN = 0;
        public const int VERSION = LEN + sizeof(UInt16);
        public const int FLAGS = VERSION + sizeof(byte);
        public const int ID = FLAGS + sizeof(UInt16);
        public const int NAME_LEN = ID + sizeof(UInt32);
        public const int NAME = NAME_LEN + sizeof(byte);
        public const int AMP_OFFSET = NAME + sizeof(byte) * 256;
        public const int AMP_RES = AMP_OFFSET + sizeof(uint);
        public const int MAX_RSSI = AMP_RES + sizeof(uint);
        public const int DEF_START_KHZ = MAX_RSSI + sizeof(UInt16);
        public const int DEF_RES_HZ = DEF_START_KHZ + sizeof(UInt32);
        public const int DEF_NUM_PTS = DEF_RES_HZ + sizeof(UInt32);
        public const int START_KHZ = DEF_NUM_PTS + sizeof(UInt16);
        public const int RES_HZ = START_KHZ + sizeof(UInt32);
        public const int NUM_PTS = RES_HZ + sizeof(UInt32);

        /// <summary>
        /// These defaults remain when a block is built empty, or when parsing stops at
        /// HardwareType.NONE.
        /// </summary>
        private Flags _flag = Flags.Configurable;
        private HardwareVersion _version;

        private string _name = string.Empty;

        private uint _id = 0;
        private float _ampOffset = 0;
        private float _ampRes = 0.5f;
        private uint _maxRssi = 255;

        private uint _startFreqKhz;
        private uint _freqResHz;
        private uint _numPts;

        public DeviceBlock()
            : base()
        {
            Type = BlockType.Device;
        }
        public DeviceBlock(byte[] data)
            : base()
        {
            Type = BlockType.Device;
            // An unknown hardware byte leaves Version at its default and parsing continues. NONE
            // returns at once and leaves every other field at its default.
            switch (data[VERSION])
            {
                case (byte)HardwareType.WiSpyV1: 
                    Version = HardwareVersion.WiSpyV1; break;
                case (byte)HardwareType.WiSpy24x:
                    Version = HardwareVersion.WiSpy24x; break;
                case (byte)HardwareType.WiSpyDBx:
                    Version = HardwareVersion.WiSpyDBx; break;
                case (byte)HardwareType.NONE:
                    Version = HardwareVersion.NONE; return;
                default: break;
            }
            Flag = (Flags)NetworkMessageFactory.bytesToUint(data[FLAGS], data[FLAGS + 1]);
            Id = NetworkMessageFactory.bytesToUint(data, ID);
            // NAME_LEN is a single byte, so at most 255 characters are read. Each byte becomes one
            // char, so only values 0 to 255 come through.
            char[] chrs = new char[data[NAME_LEN]];
            for (int i = 0; i < chrs.Length; i++)
            {
                chrs[i] = (char)(data[NAME + i]);
            }
            Name = new string(chrs);
            // The offset is stored as a positive count of thousandths and negated, so 134000
            // becomes -134.0. The resolution is divided by 1000, so 500 becomes 0.5.
            AmplitudeOffset = ((float)NetworkMessageFactory.bytesToUint(data, AMP_OFFSET))/-1000f;
            AmplitudeResolution = ((float)NetworkMessageFactory.bytesToUint(data, AMP_RES))/1000f;
            MaxRssi = NetworkMessageFactory.bytesToUint(data[MAX_RSSI], data[MAX_RSSI + 1]);
            // Only the current start, resolution and point-count slots are read; the DEF_ slots
            // are ignored.
            StartFreqKhz = NetworkMessageFactory.bytesToUint(data, START_KHZ);
            FreqResHz = NetworkMessageFactory.bytesToUint(data, RES_HZ);
            NumFreqPts = NetworkMessageFactory.bytesToUint(data[NUM_PTS], data[NUM_PTS + 1]);
        }

        public uint Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public HardwareVersion Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public Flags Flag
        {
            get { return _flag; }
            set { _flag = value; }
        }

        public string Name
        {
            get { return _name; }
            set 
            { 
                _name = value;
                // Cutting the name to 256 characters keeps the name bytes inside the area that
                // ends at AMP_OFFSET.
                if (_name.Length > 256)
                {
                    _name = _name.Substring(0, 256);
                }
            }
        }

        public uint FreqResHz
        {
            get { return _freqResHz; }
            set { _freqResHz = value; }
        }

        public uint StartFreqKhz
        {
            get { return _startFreqKhz; }
            set { _startFreqKhz = value; }
        }

        public uint NumFreqPts
        {
            get { return _numPts; }
            set { _numPts = value; }
        }

        public float AmplitudeOffset
        {
            get { return _ampOffset; }
            set { _ampOffset = value; }
        }

        public float AmplitudeResolution
        {
            get { return _ampRes; }
            set { _ampRes = value; }
        }

        public uint MaxRssi
        {
            get { return _maxRssi; }
            set { _maxRssi = value; }
        }

        public override byte[] Data
        {
            get 
            {
                byte[] res = new byte[Length];
                // Total struct length
                NetworkMessageFactory.uintToByteArray(ref res, (uint)res.Length, LEN, sizeof(UInt16));
                // hardware_type
                res[VERSION] = (byte)Version;
                // flags
                NetworkMessageFactory.uintToByteArray(ref res, (uint)Flag, FLAGS, sizeof(UInt16));
                // device_id
                NetworkMessageFactory.uintToByteArray(ref res, Id, ID, sizeof(UInt32));
                // name_len
                res[NAME_LEN] = (byte)Name.Length;
                // Each character is narrowed to its low byte.
                for (int i = 0; i < Name.Length; i++)
                {
                    res[NAME + i] = (byte)Name[i];
                }
                // amp_offset_mV
                NetworkMessageFactory.uintToByteArray(ref res, (uint)(AmplitudeOffset * -1000), AMP_OFFSET, sizeof(UInt32));
                // amp_res_uV
                NetworkMessageFactory.uintToByteArray(ref res, (uint)(AmplitudeResolution * 1000), AMP_RES, sizeof(UInt32));
                // max_rssi
                NetworkMessageFactory.uintToByteArray(ref res, MaxRssi, MAX_RSSI, sizeof(UInt16));
                // def_start_freq_khz
                NetworkMessageFactory.uintToByteArray(ref res, StartFreqKhz, DEF_START_KHZ, sizeof(UInt32));
                // start_freq_khz
                NetworkMessageFactory.uintToByteArray(ref res, StartFreqKhz, START_KHZ, sizeof(UInt32));
                // def_freq_res_hz
                NetworkMessageFactory.uintToByteArray(ref res, FreqResHz, DEF_RES_HZ, sizeof(UInt32));
                // freq_res_hz
                NetworkMessageFactory.uintToByteArray(ref res, FreqResHz, RES_HZ, sizeof(UInt32));
                // def_num_freq_pts
                NetworkMessageFactory.uintToByteArray(ref res, NumFreqPts, DEF_NUM_PTS, sizeof(UInt16));
                // num_freq_pts
                NetworkMessageFactory.uintToByteArray(ref res, NumFreqPts, NUM_PTS, sizeof(UInt16));

                return res;
            }
        }
    }
}
