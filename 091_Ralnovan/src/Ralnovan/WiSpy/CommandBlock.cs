/*
 * Serializes and parses the command records a client sends to control a device. Each CommandType
 * maps to a fixed-size big-endian layout of 5, 9 or 24 bytes. Length and Data switch on the same
 * command groups and must stay in step, because framing code allocates by Length and copies that
 * many bytes from Data. The parsing constructor reads back only the fields its command type uses,
 * and the property setters fill the rest when building a command to send.
 */
using System;
using RalnoVan.WiSpy;

namespace Ralnovan.WiSpy
{
    public class CommandBlock : NetworkBlock
    {
        /// <summary>
        /// Byte offsets into the record: a 2-byte total length, a 1-byte command id, a 2-byte
        /// payload length, then a 4-byte device id. COMMAND and DEVICE_ID share offset 5.
        /// </summary>
        private const int LEN = 0;
        private const int COMMAND_ID = 2;
        private const int COMMAND_LEN = 3;
        private const int COMMAND = 5;
        private const int DEVICE_ID = 5;
        /// <summary>
        /// SetScan-only fields: start frequency, resolution and filter bandwidth take 4 bytes each,
        /// the point count 2 bytes and the lock flag 1 byte, ending at byte 23 of a 24-byte record.
        /// </summary>
        private const int START_KHZ = 9;
        private const int RES_HZ = 13;
        private const int FILTER_BW_HZ = 17;
        private const int NUM_PTS = 21;
        private const int LOCK_DEVICE = 23;

        private CommandType _command;

        private uint _id;
        private uint _startFreqKhz;
        private uint _freqResHz;
        private uint _numPts;
        private uint _filterBwHz;

        public override int Length
        {
            get 
            {
                int l = 0;
                switch (this._command)
                { 
                    case CommandType.Null:
                    case CommandType.Shutdown:
                        l = 5;
                        break;
                    case CommandType.Enable:
                    case CommandType.Disable:
                    case CommandType.Lock:
                    case CommandType.Unlock:
                        l = 9;
                        break;
                    case CommandType.SetScan:
                        l = 24;
                        break;
                }

                // Command types not listed in the switch give 0 here, and Data returns null for
                // them.
                return l;
            }
        }
        public CommandType Command
        {
            get { return _command; }
            set { _command = value; }
        }
        public uint Id
        {
            get { return _id; }
            set { _id = value; }
        }
        
        // for SET_SCAN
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
        public uint FilterBwHz
        {
            get { return _filterBwHz; }
            set { _filterBwHz = value; }
        }

        public override byte[] Data
        {
            get 
            {
                byte[] data = null;
                switch (this.Command)
                { 
                    case CommandType.Null:
                    case CommandType.Shutdown:
                        // The payload-length field counts the bytes after the 5-byte header. It is
                        // 0 here, 4 for the device-id commands, and 19 for SetScan (24 - 5).
                        data = new byte[5];
                        // "data.Length"
                        NetworkMessageFactory.uintToByteArray(ref data, (uint)data.Length, LEN, 2);
                        // "command id"
                        data[COMMAND_ID] = (byte)this.Command;
                        // "command len"
                        NetworkMessageFactory.uintToByteArray(ref data, 0x00, COMMAND_LEN, 2);
                        break;
                    case CommandType.Enable:
                    case CommandType.Disable:
                    case CommandType.Lock:
                    case CommandType.Unlock:
                        data = new byte[9];
                        // "data.Length"
                        NetworkMessageFactory.uintToByteArray(ref data, (uint)data.Length, LEN, 2);
                        // "command id"
                        data[COMMAND_ID] = (byte)this.Command;
                        // "command len"
                        NetworkMessageFactory.uintToByteArray(ref data, 0x04, COMMAND_LEN, 2);
                        // device id
                        NetworkMessageFactory.uintToByteArray(ref data, this.Id, DEVICE_ID, 4);
                        break;
                    case CommandType.SetScan:
                        data = new byte[24];
                        NetworkMessageFactory.uintToByteArray(ref data, (uint)data.Length, LEN, 2);
                        // "command id"
                        data[COMMAND_ID] = (byte)this.Command;
                        // "command len"
                        NetworkMessageFactory.uintToByteArray(ref data, 19, COMMAND_LEN, 2);
                        // device id
                        NetworkMessageFactory.uintToByteArray(ref data, this.Id, DEVICE_ID, 4);
                        NetworkMessageFactory.uintToByteArray(ref data, this.StartFreqKhz, START_KHZ, 4);
                        NetworkMessageFactory.uintToByteArray(ref data, this.FreqResHz, RES_HZ, 4);
                        NetworkMessageFactory.uintToByteArray(ref data, this.FilterBwHz, FILTER_BW_HZ, 4);
                        // Only the low 16 bits of NumFreqPts fit in this field. For example, 70000
                        // (0x11170) is written as 0x1170, which reads back as 4464.
                        NetworkMessageFactory.uintToByteArray(ref data, this.NumFreqPts, NUM_PTS, 2);
                        // The lock flag is always written as zero, and the parsing constructor
                        // never reads it.
                        data[LOCK_DEVICE] = 0x00;
                        break;
                }

                return data; 
            }
        }

        public CommandBlock()
        {
            Type = BlockType.Command;
        }
        public CommandBlock(byte[] data)
        {
            Type = BlockType.Command;
            // Reads the command id and then only the fields its type uses. The length fields are
            // not checked, so an array shorter than the type needs throws IndexOutOfRangeException
            // from the byte reads.
            this.Command = (CommandType)data[COMMAND_ID];
            switch (this.Command)
            { 
                // Null is not listed and Shutdown reads nothing, so both leave Id and the scan
                // fields at zero.
                case CommandType.Shutdown:
                    break;
                case CommandType.Enable:
                case CommandType.Disable:
                case CommandType.Lock:
                case CommandType.Unlock:
                    this.Id = NetworkMessageFactory.bytesToUint(data, DEVICE_ID);
                    break;
                case CommandType.SetScan:
                    this.Id = NetworkMessageFactory.bytesToUint(data, DEVICE_ID);
                    this.StartFreqKhz = NetworkMessageFactory.bytesToUint(data, START_KHZ);
                    this.FreqResHz = NetworkMessageFactory.bytesToUint(data, RES_HZ);
                    this.FilterBwHz = NetworkMessageFactory.bytesToUint(data, FILTER_BW_HZ);
                    // The point count is 2 bytes on the wire, so it uses the two-byte overload
                    // rather than the 4-byte read used for the other fields.
                    this.NumFreqPts = NetworkMessageFactory.bytesToUint(data[NUM_PTS], data[NUM_PTS + 1]);
                    break;
            }
        }
    }
}
