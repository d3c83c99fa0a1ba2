/*
 * Holds a command packet, either given as raw bytes or built from a base command and payload as
 * four command bytes followed by the payload.
 */
using RalnoVan.WiSpy.Extensions;
using System;

namespace RalnoVan.WiSpy.Models
{
    public class WiSpyCommand
    {
        private WiSpyBaseCommand _baseCommand;
        private byte[] _payload;
        private byte[] _packet;

        public WiSpyBaseCommand ItsBaseCommand
        {
            get
            {
                return _baseCommand;
            }
            set
            {
                _baseCommand = value;
            }
        }

        public byte[] ItsPayload
        {
            get
            {
                return _payload;
            }
            set
            {
                _payload = value;
            }
        }

        public byte[] ItsPacket
        {
            get
            {
                return _packet;
            }
            set
            {
                _packet = value;
            }
        }

        /// <summary>
        /// Only the packet is set here; ItsBaseCommand and ItsPayload stay null.
        /// </summary>
        public WiSpyCommand(byte[] packet)
        {
            ItsPacket = packet;
        }

        public WiSpyCommand(WiSpyBaseCommand command, byte[] payload)
        {
            ItsBaseCommand = command;
            ItsPayload = payload;
            // Runs after ItsPayload is set, since MakePacket reads it; later setter calls do not
            // rebuild the packet.
            ItsPacket = MakePacket();
        }

        private byte[] MakePacket()
        {
            // A 3-byte payload gives a 7-byte packet, with the payload at indexes 4 to 6.
            byte[] arrayOfByte = new byte[4 + ItsPayload.Length];

            // Array.Copy throws if ToByteArray returns fewer than four bytes; any bytes beyond
            // four are dropped.
            Array.Copy(ItsBaseCommand.ToByteArray(), 0, arrayOfByte, 0, 4);
            Array.Copy(ItsPayload, 0, arrayOfByte, 4, ItsPayload.Length);
            return arrayOfByte;
        }
    }
}
