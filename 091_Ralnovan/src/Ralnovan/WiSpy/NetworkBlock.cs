namespace Ralnovan.WiSpy
{
    using System;

    /// <summary>
    /// Base for the blocks exchanged between server and client.
    /// </summary>
    public abstract class NetworkBlock : INetworkBlock
    {
        // Fields
        private BlockType _type;

        // Methods
        protected NetworkBlock()
        {
        }

        // Properties
        public abstract int Length { get; }
        public abstract byte[] Data { get; }

        public BlockType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        // Nested Types
        public enum BlockType
        {
            Device,
            Sweep,
            Command,
            Message
        }

        /// <summary>
        /// The numeric values may be in the wire format, so reordering the members could change
        /// their meaning.
        /// </summary>
        public enum CommandType
        {
            Null,
            Enable,
            Disable,
            SetScan,
            Lock,
            Unlock,
            Shutdown
        }

        public enum Flags
        {
            None,
            Configurable,
            Fixed
        }

        public enum MessageType
        {
            Info,
            Error,
            Fatal
        }

        public enum SweepType
        {
            Current = 1,
            Average = 2,
            Peak = 3
        }
    }


}
