/*
 * Abstract base for the wire blocks. It stores the block type and requires each subclass to report
 * its byte Length and produce its serialized Data. It also defines the code enums shared by the
 * blocks.
 */
using Ralnovan.WiSpy;
namespace RalnoVan.WiSpy
{
    public abstract class NetworkBlock : INetworkBlock
    {
        public enum CommandType
        {
            Null = 0x00,
            Enable = 0x01,
            Disable = 0x02,
            SetScan = 0x03,
            Lock = 0x04,
            Unlock = 0x05,
            Shutdown = 0x06,
        }

        public enum MessageType
        {
            Info = 0x00,
            Error = 0x01,
            Fatal = 0x02
        }

        public enum BlockType
        {
            Device = 0x00,
            Sweep = 0x01,
            Command = 0x02,
            Message = 0x03
        }

        public enum SweepType
        {
            Current = 0x01,
            Average = 0x02,
            Peak = 0x03
        }

        /// <summary>
        /// With no explicit values these are None = 0, Configurable = 1 and Fixed = 2, and
        /// DeviceBlock writes the value as a two-byte number.
        /// </summary>
        public enum Flags
        {
            None,
            Configurable,
            Fixed
        }

        private BlockType _type;

        public abstract int Length { get; }
        public abstract byte[] Data { get; }

        public BlockType Type
        {
            get { return _type; }
            set { _type = value; }
        }
    }
}
