/*
 * Builds and parses a fixed 296-byte device record. The Data getter writes each property at the
 * byte offset named by the constants, and the byte[] constructor reads the same offsets back, both
 * through NetworkMessageFactory's uintToByteArray and bytesToUint helpers. Amplitude values travel
 * as integers scaled by 1000, with the offset negated. The start frequency, resolution and point
 * count are written twice, into the DEF_ and the current slots, but parsing reads only the current
 * slots.
 */
using Ralnovan.WiSpy;
namespace RalnoVan.WiSpy
{
    public class DeviceBlock : NetworkBlock
    {
        #region Property defines (match server defines)

        /// <summary>
        /// Each field runs up to the next offset, so NAME spans 256 bytes (0x0a to 0x10a) and the
        /// record ends at NUM_PTS + 2 = 0x128 = 296.
        /// </summary>
        public const int LEN = 0x00;
        public const int VERSION = 0x02;
        public const int FLAGS = 0x03;
        public const int ID = 0x05;
        public const int NAME_LEN = 0x09;
        public const int NAME = 0x0a;
        public const int AMP_OFFSET = 0x10a;
        public const int AMP_RES = 0x10e;
        public const int MAX_RSSI = 0x112;
        public const int DEF_START_KHZ = 0x114;
        public const int DEF_RES_HZ = 0x118;
        public const int DEF_NUM_PTS = 0x11c;
        public const int START_KHZ = 0x11e;
        public const int RES_HZ = 0x122;
        public const int NUM_PTS = 0x126;

        #endregion

        private HardwareVersion _version;
        /// <summary>
        /// These defaults are what a block built with the parameterless constructor serializes
        /// until the properties are set.
        /// </summary>
        private Flags _flag = Flags.Configurable;
        private uint _id;

        private string _name = string.Empty;
        private float _ampOffset;
        private float _ampRes = 0.5f;
        private uint _maxRssi = 255;
        private uint _startFreqKhz;
        private uint _freqResHz;
        private uint _numPts;

        public override int Length
        {
            // 296 bytes in total: the 256-byte NAME area plus 40 bytes for the other fields.
            get { return 256 + 40;}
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
                // Truncating to 256 characters keeps the name inside the NAME area that Data
                // copies it into.
                if (_name.Length > 256)
                    _name = _name.Substring(0, 256);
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
            get {
                byte[] data = new byte[Length];
                // The first two bytes always hold the record length, here 296.
                NetworkMessageFactory.uintToByteArray(ref data, (uint) data.Length, 0, 2);
                
                data[2] = (byte) Version;
                NetworkMessageFactory.uintToByteArray(ref data, (uint) Flag, 3, 2);
                NetworkMessageFactory.uintToByteArray(ref data, Id, 5, 4);
                // The name length takes a single byte at NAME_LEN, and each character is narrowed
                // to one byte, keeping only its low 8 bits.
                data[9] = (byte) Name.Length;
                for (int i = 0; i < Name.Length; i++)
                {
                    data[NAME + i] = (byte) Name[i];
                }
                // The offset is negated before scaling, so -134.0 is written as 134000, and the
                // parser's division by -1000 restores -134.0.
                NetworkMessageFactory.uintToByteArray(ref data, (uint) (AmplitudeOffset*-1000), AMP_OFFSET, 4);
                // For example, the default resolution 0.5 is written as 500.
                NetworkMessageFactory.uintToByteArray(ref data, (uint) (AmplitudeResolution*1000), AMP_RES, 4);
                NetworkMessageFactory.uintToByteArray(ref data, MaxRssi, MAX_RSSI, 2);
                // The same value goes into both the DEF_ slot and the current slot.
                NetworkMessageFactory.uintToByteArray(ref data, StartFreqKhz, DEF_START_KHZ, 4);
                NetworkMessageFactory.uintToByteArray(ref data, StartFreqKhz, START_KHZ, 4);
                NetworkMessageFactory.uintToByteArray(ref data, FreqResHz, DEF_RES_HZ, 4);
                NetworkMessageFactory.uintToByteArray(ref data, FreqResHz, RES_HZ, 4 );
                NetworkMessageFactory.uintToByteArray(ref data, NumFreqPts, DEF_NUM_PTS, 2);
                NetworkMessageFactory.uintToByteArray(ref data, NumFreqPts, NUM_PTS, 2);      
      
                return data;
            }
        }

        public DeviceBlock()
        {
            Type = BlockType.Device;
        }
        
        public DeviceBlock(byte[] data)
        {
            Type = BlockType.Device;
            // A version byte other than 1, 2, 3 or 255 leaves Version at its default value and
            // parsing continues. The value 255 sets NONE and returns at once, so every later
            // property keeps its field default.
            switch (data[2])
            {
                case 1: Version = HardwareVersion.WiSpyV1; break;
                case 2: Version = HardwareVersion.WiSpy24x; break;
                case 3: Version = HardwareVersion.WiSpyDBx; break;
                case 255: Version = HardwareVersion.NONE; return;
            }

            // The flags come from the two bytes at FLAGS and FLAGS + 1.
            Flag = (Flags) NetworkMessageFactory.bytesToUint(data[3], data[4]);
            
            Id = NetworkMessageFactory.bytesToUint(data, 5);
           
            // The character count is the single byte at NAME_LEN, and each character is read back
            // from one byte.
            char[] name = new char[data[9]];
            for (int i = 0; i < name.Length; i++)
            {
                name[i] = (char) data[NAME + i];
            }
            Name = new string(name);

            // Reverses the scaling done in Data: 134000 / -1000 gives -134.0.
            AmplitudeOffset = NetworkMessageFactory.bytesToUint(data, AMP_OFFSET)/-1000f;
            AmplitudeResolution = NetworkMessageFactory.bytesToUint(data, AMP_RES)/1000f;
            MaxRssi = NetworkMessageFactory.bytesToUint(data[MAX_RSSI], data[MAX_RSSI + 1]);
            // Only the current slots are read; the DEF_ values in the record are ignored.
            StartFreqKhz = NetworkMessageFactory.bytesToUint(data, START_KHZ);
            FreqResHz = NetworkMessageFactory.bytesToUint(data, RES_HZ);
            NumFreqPts = NetworkMessageFactory.bytesToUint(data[NUM_PTS], data[NUM_PTS + 1]);
        }
    }
}
