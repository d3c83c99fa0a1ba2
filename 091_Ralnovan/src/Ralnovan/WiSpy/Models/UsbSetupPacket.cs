using System;

namespace RalnoVan.WiSpy.Models
{
    /// <summary>
    /// Fields follow the order of the standard 8-byte USB setup packet (1+1+2+2+2 bytes); keep this
    /// order and these sizes if the struct is marshalled.
    /// </summary>
    public struct UsbSetupPacket
    {
        private byte SetupRequestType;      // 0x21
        private byte SetupRequest;      // 0x09 = SET_REPORT
        private short SetupValue;       // 0x200 = HID Report Type Output; top 8 bits = Report Type, bottom 8 bits = Report ID
        private short SetupIndex;       // interface number for control messages.  Equivalent to endpoint number but for control messages is limited to 0-7.  Use 0 for this device.
        /// <summary>
        /// Signed, so lengths above 32767 cannot be stored here.
        /// </summary>
        private short SetupLength;      // Length of data we're about to send, or data we expect to receive.

        public byte RequestType
        {
            get { return SetupRequestType; }
            set { SetupRequestType = value; }
        }

        public byte Request
        {
            get { return SetupRequest; }
            set { SetupRequest = value; }
        }

        public short Value
        {
            get { return SetupValue; }
            set { SetupValue = value; }
        }

        public short Index
        {
            get { return SetupIndex; }
            set { SetupIndex = value; }
        }

        public short Length
        {
            get { return SetupLength; }
            set { SetupLength = value; }
        }
    }
}
