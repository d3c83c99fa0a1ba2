/*
 * Builds and reads the wire frames passed between client and server. CreateNetworkBlock turns a
 * received block type and its bytes into the matching block object. BuildFrame wraps one or more
 * blocks behind a 9-byte header holding a 4-byte marker, a 2-byte total length, a constant 0x01,
 * the block type and the block count. The integer helpers read and write big-endian values, and
 * every block class uses them to lay out its fields.
 */
using System;
using System.Collections.Generic;
using RalnoVan.WiSpy;

namespace Ralnovan.WiSpy
{
    public static class NetworkMessageFactory
    {
        public static INetworkBlock CreateNetworkBlock(NetworkBlock.BlockType type, byte[] data)
        {
            INetworkBlock block = null;
            switch (type)
            {
                case NetworkBlock.BlockType.Device:
                    block = new DeviceBlock(data);
                    break;
                case NetworkBlock.BlockType.Sweep:
                    block = new SweepBlock(data);
                    break;
                case NetworkBlock.BlockType.Command:
                    block = new CommandBlock(data);
                    break;
                case NetworkBlock.BlockType.Message:
                    block = new MessageBlock(data);
                    break;
            }
            // Null for any block type not in the switch.
            return block;
        }
        public static byte[] BuildFrame(NetworkBlock block)
        {
            // A 9-byte header plus the block. For a 9-byte Enable command, the frame is 18 bytes
            // and its length field holds 0x00 0x12.
            byte[] data = new byte[block.Length + 9];
            data[0] = 0xDE;
            data[1] = 0xCA;
            data[2] = 0xFB;
            data[3] = 0xAD;
            uintToByteArray(ref data, (uint)(block.Length + 9), 4, 2);
            data[6] = 0x01;
            data[7] = (byte)block.Type;
            data[8] = 0x01;
            Array.Copy(block.Data, 0, data, 9, block.Length);
            return data;
        }
        public static byte[] BuildFrame(List<NetworkBlock> blocks)
        {
            // 9 is BASE_LEN
            uint length = (uint)9;
            foreach (NetworkBlock b in blocks)
                length += (uint)b.Length;

            byte[] data = new byte[length];

            data[0] = 0xDE;
            data[1] = 0xCA;
            data[2] = 0xFB;
            data[3] = 0xAD;
            uintToByteArray(ref data, length, 4, 2);
            data[6] = 0x01;
            // Only the first block's type is recorded in the header, and an empty list throws when
            // blocks[0] is read.
            data[7] = (byte)blocks[0].Type;
            // The count is cast to a byte and the total length is written in 2 bytes, so only the
            // low bits survive past 255 blocks or 65535 bytes.
            data[8] = (byte)blocks.Count;

            int iter = 9;
            foreach (NetworkBlock block in blocks)
            {
                Array.Copy(block.Data, 0, data, iter, block.Length);
                iter += block.Length;
            }

            return data;
        }
        public static uint bytesToUint(byte[] input, int offset)
        {
            // Reads four bytes most-significant first: 00 00 01 2C gives 300.
            uint val = (uint)(input[offset] & 0xFF);
            val <<= 8;
            val |= (uint)(input[offset + 1] & 0xFF);
            val <<= 8;
            val |= (uint)(input[offset + 2] & 0xFF);
            val <<= 8;
            val |= (uint)(input[offset + 3] & 0xFF);
            return val;
        }
        public static uint bytesToUint(byte msb, byte lsb)
        {
            uint val = (uint)(msb & 0xFF);
            val <<= 8;
            val |= (uint)(lsb & 0xFF);
            return val;
        }
        public static void uintToByteArray(ref byte[] data, uint input, int offset, int len)
        {
            // Any len other than 2 or 4 writes nothing.
            if (len == 2)
            {
                data[offset] = (byte)((input >> 8) & 0xFF);
                data[offset + 1] = (byte)(input & 0xFF);
            }
            else if (len == 4)
            {
                data[offset] = (byte)((input >> 24) & 0xFF);
                data[offset + 1] = (byte)((input >> 16) & 0xFF);
                data[offset + 2] = (byte)((input >> 8) & 0xFF);
                data[offset + 3] = (byte)(input & 0xFF);
            }
        }
    }
}
