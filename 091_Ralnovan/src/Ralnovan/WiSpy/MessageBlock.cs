/*
 * Encodes and decodes a typed text message block. The layout is a two-byte total length at 0, a
 * one-byte message type at 2, a two-byte text length at 3, and the text from offset 5 with no
 * terminator. Each character is stored as one byte, so only its low 8 bits survive.
 */
using System;
using RalnoVan.WiSpy;

namespace Ralnovan.WiSpy
{
    public class MessageBlock : NetworkBlock
    {
        private const int LEN = 0;
        private const int TYPE = LEN + sizeof(UInt16);
        private const int MSG_LEN = TYPE + sizeof(byte);
        private const int DATA = MSG_LEN + sizeof(UInt16);

        private MessageType _messageType;
        private string _message;
        /// <summary>
        /// Gets the Network Message Block length.
        /// </summary>
        public override int Length
        {
            // A 12-character message gives 5 + 12 = 17 bytes, matching the array built in Data.
            get { return DATA + Message.Length; }
        }

        public MessageType MsgType
        {
            get { return _messageType; }
            set { _messageType = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        public override byte[] Data
        {
            get 
            {
                byte[] res = new byte[DATA + Message.Length];
                // Total message length - this field
                NetworkMessageFactory.uintToByteArray(ref res, (uint)res.Length, LEN, sizeof(UInt16));
                // Message type
                res[TYPE] = (byte)MsgType;
                // Status length
                NetworkMessageFactory.uintToByteArray(ref res, (uint)Message.Length, MSG_LEN, sizeof(UInt16));
                // Status string without NULL
                for (int i = 0; i < Message.Length; i++)
                {
                    res[DATA + i] = (byte)Message[i];
                }

                return res;
            }
        }

        public MessageBlock()
            : base()
        {
            Type = BlockType.Message;
        }

        public MessageBlock(byte[] data)
        {
            // The leading total-length field is not read; the type and the text length come from
            // their fixed offsets.
            MsgType = (MessageType)data[TYPE];
            int msgLen = (int)NetworkMessageFactory.bytesToUint(data[MSG_LEN], data[MSG_LEN + 1]);
            int available = Math.Max(0, data.Length - DATA);
            // The declared text length is clamped to the bytes actually present. With a 10-byte
            // array and a declared length of 20, available is 5, so five characters are read.
            if (msgLen < 0 || msgLen > available)
            {
                msgLen = available;
            }


            char[] chrs = new char[msgLen];
            for (int i = 0; i < chrs.Length; i++)
            {
                chrs[i] = (char)(data[DATA + i]);
            }
            Message = new string(chrs);
        }
    }
}
