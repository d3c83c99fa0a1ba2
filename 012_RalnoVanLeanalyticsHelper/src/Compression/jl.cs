/*
 * Decodes a compressed stream of Huffman-coded blocks into plain bytes, alongside a growable int
 * list and a set of static holder classes. Inflater.Decompress pulls output through
 * DeflateDecoder.Read in 4096-byte chunks and writes each chunk to the destination stream.
 * DeflateDecoder reads each block header with a BitReader, then either copies stored bytes or
 * decodes literal and length/distance symbols from Huffman trees. Every byte it produces is also
 * written to a SlidingWindow, so later back-references can copy from it. A back-reference that
 * does not fit in the caller's buffer is kept in pendingLength and pendingDistance and finished on
 * the next Read call.
 */
using System;
using System.Linq;
using System.IO;

namespace Compression
{
    /// <summary>
    /// Dynamic int array
    /// </summary>
    internal class IntList
    {
        /// <summary>
        /// Backing store; only the first count slots hold added values, and the rest is spare
        /// capacity.
        /// </summary>
        private int[] items;
        private int count;

        public int Count
        {
            get { return this.count; }
        }

        public int this[int index]
        {
            get { return items[index]; }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public IntList()
        {
            // Starts with room for 16 values; Add doubles this whenever it fills.
            items = new int[16];
        }

        /// <summary>
        /// 添加一个新的值到数组中，必要的时候进行增容操作。
        /// </summary>
        /// <param name="value"></param>
        /// <returns>符合先前存储的位置</returns>
        public int Add(int value)
        {
            // When full, capacity doubles (16, 32, 64, ...), so the total copying across n adds
            // stays proportional to n.
            if (count == items.Length)
            {
                int[] len = new int[count * 2];
                System.Array.Copy(items, 0, len, 0, count);
                items = len;
            }
            items[count] = value;
            // Returns the index the value was stored at before incrementing count, so the first
            // Add returns 0.
            return this.count++;
        }

        /// <summary>
        /// 返回整个数组拷贝。如果不再变化，请调用这个方法（以节约空间）。
        /// </summary>
        /// <returns></returns>
        public int[] ToArray()
        {
            // The copy is exactly Count long, dropping spare capacity, and later Adds do not
            // change it.
            int[] trim = new int[this.count];
            System.Array.Copy(items, 0, trim, 0, this.count);
            return trim;
        }
    }

    #region Code Tables

    /// <summary>
    /// Huffman 树节点
    /// </summary>
    internal sealed class HuffmanNode
    {
        /// <summary>
        /// Only leaves carry a meaningful Symbol; each internal node consumes one input bit.
        /// </summary>
        internal bool IsLeaf;//是否叶子节点
        internal ushort Symbol;//存储着符号（叶子节点才有）
        /// <summary>
        /// DecodeSymbol follows Left on a 0 bit and Right on a 1 bit.
        /// </summary>
        internal HuffmanNode Left;//左孩子
        internal HuffmanNode Right;//右孩子
        public HuffmanNode()
        {
        }
    }
    #endregion
}

namespace Compression
{
    /// <summary>
    /// Per-symbol code entry; ReadDynamicTables fills in Length, the symbol's code bit length.
    /// </summary>
    internal struct HuffmanCode
    {
        public int Symbol;
        public int Length;
    }

    /// <summary>
    /// The two decoding trees for one compressed block: literal/length symbols and distance
    /// symbols.
    /// </summary>
    internal sealed class DynamicTables
    {
        internal HuffmanNode Literals;
        internal HuffmanNode Distances;
        public DynamicTables()
        {
        }
    }

    internal sealed class Inflater
    {
        /// <summary>
        /// 将源解压到目标
        /// </summary>
        /// <param name="source"></param>
        /// <param name="destination"></param>
        public static void Decompress(System.IO.Stream source, System.IO.Stream destination)
        {
            byte[] buf = new byte[4096];
            byte[] buffer = buf;
            Inflater.DeflateDecoder decoder = new Inflater.DeflateDecoder(source);
            while (true)
            {
                // Read returns 0 only once the final block is fully decoded, which is the sole
                // exit from this loop.
                int numRead = decoder.Read(buffer, 0, buffer.Length);
                if (numRead <= 0)
                    return;
                destination.Write(buffer, 0, numRead);
            }
        }

        public sealed class DeflateDecoder
        {
            private Inflater.BitReader reader;
            /// <summary>
            /// Null for stored blocks; set for each compressed block by ReadBlockHeader.
            /// </summary>
            private DynamicTables tables;
            /// <summary>
            /// Taken from the first header bit; once true, ReadBlockHeader refuses another header,
            /// so decoding stops after this block.
            /// </summary>
            private bool isFinalBlock;
            /// <summary>
            /// Bytes still to copy from the current stored block.
            /// </summary>
            private int storedRemaining;
            /// <summary>
            /// Bit positions from reader.Position where the current header and its data begin,
            /// refreshed after each header and each data read.
            /// </summary>
            private long headerPosition;
            private long dataPosition;
            private bool finished;
            /// <summary>
            /// Bytes of the current back-reference not yet copied because the caller's buffer
            /// filled first.
            /// </summary>
            private int pendingLength;
            /// <summary>
            /// True after end-of-block symbol 256, and set up front for stored blocks so the
            /// symbol-decoding branch never runs for them.
            /// </summary>
            private bool blockEnded;
            private Inflater.SlidingWindow window = new Inflater.SlidingWindow(32769);
            /// <summary>
            /// -1 means no block is open, so Read reads the next header before decoding.
            /// </summary>
            private int blockType = -1;
            private int pendingDistance = -1;
            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="input"></param>
            public DeflateDecoder(System.IO.Stream input)
            {
                this.reader = new Inflater.BitReader(input);
            }

            /// <summary>
            /// </summary>
            /// <param name="output"></param>
            /// <param name="offset"></param>
            /// <param name="length"></param>
            /// <returns></returns>
            public int Read(byte[] output, int offset, int length)
            {
                if (length == 0)
                    return 0;
                if (finished)
                    return 0;
                int sumRead = 0;
                // Loops until the buffer is full or input is finished; a block that yields 0 bytes
                // counts as exhausted, and blockType is reset so the next header is read.
                while (sumRead < length)
                {
                    while (blockType < 0 && !this.finished)
                        finished = !this.ReadBlockHeader();
                    if (this.finished) break;
                    int numRead = ReadBlockData(output, offset + sumRead, length - sumRead);
                    if (numRead > 0)
                    {
                        sumRead += numRead;
                    }
                    else
                        blockType = -1;
                }
                return sumRead;
            }

            private bool ReadBlockHeader()
            {
                int length;
                HuffmanCode[] literalCodes, distanceCodes;
                if (isFinalBlock)
                    return false;
                headerPosition = reader.Position;
                isFinalBlock = reader.ReadBits(1) > 0;
                // Block type is 4 bits wide; only the values 12, 11 and 9 are handled.
                blockType = reader.ReadBits(4);
                switch (blockType)
                {
                    case 12:
                        reader.AlignToByte();
                        // Stored block: after dropping the rest of the partial byte, the 16-bit
                        // length field is XORed with a fixed constant to give the byte count.
                        length = reader.ReadBits(16) ^ 22834;
                        storedRemaining = length;
                        tables = null;
                        blockEnded = true;
                        break;
                    case 11:
                        // Type 11 takes its code arrays and tree pair from static fields of l and
                        // reads no tables from the stream.
                        literalCodes = l.bq;
                        distanceCodes = l.br;
                        storedRemaining = 0;
                        tables = l.bs;
                        blockEnded = false;
                        break;
                    case 9:
                        // Type 9 reads its code lengths from the stream and builds trees from
                        // them.
                        this.ReadDynamicTables(reader, out literalCodes, out distanceCodes);
                        storedRemaining = 0;
                        tables = l.cb(literalCodes, distanceCodes);
                        blockEnded = false;
                        break;
                }
                dataPosition = reader.Position;
                return true;
            }

            /// <summary>
            /// Returns the number of bytes written; 0 tells Read the block has nothing more.
            /// </summary>
            private int ReadBlockData(byte[] output, int offset, int length)
            {
                int start = offset;
                if (blockType == 12)
                {
                    if (storedRemaining > 0)
                    {
                        // Example: storedRemaining 5000 with room for 4096 copies 4096 now and 904
                        // on the next call.
                        int numRead = System.Math.Min(length, storedRemaining);
                        reader.ReadBytes(output, offset, numRead);
                        // Stored bytes also go into the window so later back-references can reach
                        // them.
                        window.WriteBytes(output, offset, numRead);
                        storedRemaining -= numRead;
                        length -= numRead;
                        offset += numRead;
                    }
                }
                else if (!blockEnded)
                {
                    if (pendingLength > 0)
                        this.CopyFromHistory(output, ref offset, ref length);
                    while (length > 0)
                    {
                        int symbol = DecodeSymbol(reader, tables.Literals);
                        blockEnded = symbol == 256;
                        if (blockEnded)
                            break;
                        if (symbol < 256)
                        {
                            output[offset++] = (byte)symbol;
                            window.WriteByte((byte)symbol);
                            length--;
                        }
                        else if (symbol <= 285)
                        {
                            // Symbols 257 to 285 are lengths, each followed by a distance code;
                            // the pair copies copyLength bytes starting dist bytes back. Symbols
                            // above 285 write nothing and the loop continues.
                            int copyLength = DecodeLength(reader, symbol);
                            int dist = DecodeDistance(reader, tables.Distances);
                            pendingDistance = dist;
                            pendingLength = copyLength;
                            this.CopyFromHistory(output, ref offset, ref length);
                        }
                    }
                }
                dataPosition = reader.Position;
                return offset - start;
            }

            /// <summary>
            /// Copies as much of the pending back-reference as fits, reducing both length and
            /// pendingLength; the remainder waits for the next Read.
            /// </summary>
            private void CopyFromHistory(byte[] output, ref int offset, ref int length)
            {
                int numRead = System.Math.Min(pendingLength, length);
                // At most distance bytes exist before the copy point, so a copy longer than its
                // distance repeats that chunk. Example: distance 3, numRead 5 gives history abc,
                // the loop writes abc, and the tail writes ab.
                byte[] history = window.ReadHistory(pendingDistance, System.Math.Min(numRead, pendingDistance));
                length -= numRead;
                pendingLength -= numRead;
                while (numRead > history.Length)
                {
                    System.Array.Copy(history, 0, output, offset, history.Length);
                    offset += history.Length;
                    numRead -= history.Length;
                    // Each chunk also goes into the window, keeping its position in step with the
                    // output.
                    window.WriteBytes(history, 0, history.Length);
                }
                System.Array.Copy(history, 0, output, offset, numRead);
                offset += numRead;
                window.WriteBytes(history, 0, numRead);
            }

            /// <summary>
            /// </summary>
            /// <param name="count"></param>
            /// <returns></returns>
            public bool Skip(int count)
            {
                // Decodes and discards count bytes; returns true only if all were produced, false
                // if the input ended first.
                byte[] buf = new byte[1024];
                while (count > 0)
                {
                    int numRead = Read(buf, 0, System.Math.Min(1024, count));
                    if (numRead <= 0)
                        break;
                    count -= numRead;
                }
                return count <= 0;
            }

            public void Drain()
            {
                byte[] buf = new byte[1024];
                // Decodes and discards everything up to the end of the final block.
                while (Read(buf, 0, 1024) > 0)
                    ;
            }

            private static int DecodeSymbol(Inflater.BitReader source, HuffmanNode node)
            {
                // Walks from the root one bit per level until a leaf is reached.
                while (node != null && !node.IsLeaf)
                {
                    int bit = source.ReadBits(1);
                    node = (bit > 0 ? node.Right : node.Left);
                }
                return node.Symbol;
            }

            private static int DecodeLength(Inflater.BitReader source, int code)
            {
                int result, bits;
                l.cb(code, out result, out bits);
                // The result is the base length for the code plus an extra-bits value read from
                // the stream when bits is positive.
                if (bits > 0)
                    return result + source.ReadBits(bits);
                return result;
            }

            private static int DecodeDistance(Inflater.BitReader source, HuffmanNode tree)
            {
                int symbol = DecodeSymbol(source, tree);
                // The distance starts at l.bw[symbol], and l.bx[symbol] extra bits are read and
                // added to it.
                int distance = l.bw[symbol];
                int extraBits = l.bx[symbol];
                if (extraBits > 0)
                {
                    distance += source.ReadBits(extraBits);
                }
                return distance;
            }

            private void ReadDynamicTables(Inflater.BitReader source, out HuffmanCode[] literalCodes, out HuffmanCode[] distanceCodes)
            {
                int numLiteralLengthCodes, numDistCodes, numCodeLengthCodes;
                int[] codeLengthOrder;
                int[] codeLengthLengths;
                HuffmanNode codeLengthTree;
                // Header counts: 257 to 288 literal/length codes, 1 to 32 distance codes and 4 to
                // 19 code-length codes.
                numLiteralLengthCodes = source.ReadBits(5) + 257;
                numDistCodes = source.ReadBits(5) + 1;
                numCodeLengthCodes = source.ReadBits(4) + 4;
                codeLengthOrder = l.bt;
                codeLengthLengths = new int[19];
                // Code-length code lengths are 3 bits each and arrive in the order listed by l.bt;
                // entries not read stay 0.
                for (int i = 0; i < numCodeLengthCodes; i++)
                {
                    codeLengthLengths[codeLengthOrder[i]] = source.ReadBits(3);
                }
                codeLengthTree = l.fg(l.cb(codeLengthLengths));
                int[] llengtharr;
                // One run of lengths covers both alphabets, so a repeat code can cross from
                // literal lengths into distance lengths; the run is split afterward.
                llengtharr = ReadCodeLengths(source, codeLengthTree, numLiteralLengthCodes + numDistCodes);
                literalCodes = new HuffmanCode[numLiteralLengthCodes];
                for (int i = 0; i < numLiteralLengthCodes; i++)
                {
                    literalCodes[i].Length = llengtharr[i];
                }
                l.cb(literalCodes);
                distanceCodes = new HuffmanCode[numDistCodes];
                for (int i = 0; i < numDistCodes; i++)
                {
                    distanceCodes[i].Length = llengtharr[i + numLiteralLengthCodes];
                }
                l.cb(distanceCodes);
            }
            private static int[] ReadCodeLengths(Inflater.BitReader source, HuffmanNode codeLengthTree, int count)
            {
                var codeLengths = new int[count];
                for (int index = 0; index < count; )
                {
                    int symbol = DecodeSymbol(source, codeLengthTree);
                    // Symbols 0 to 15 are code lengths themselves; 16, 17 and 18 are repeat codes.
                    if (symbol < 16)
                        codeLengths[index] = symbol;
                    else if (symbol == 16)
                    {
                        // Symbol 16 copies the previous length 3 to 6 times.
                        int repeat = source.ReadBits(2) + 3;
                        for (int j = 0; j < repeat; j++)
                        {
                            codeLengths[index + j] = codeLengths[index - 1];
                        }
                        index += repeat - 1;
                    }
                    else if (symbol == 17)
                    {
                        // Symbols 17 and 18 leave 3 to 10 or 11 to 138 entries at zero, relying on
                        // the new array being zeroed. Example: 18 with 7-bit value 20 skips 31
                        // entries.
                        int repeat = source.ReadBits(3) + 3;
                        index += repeat - 1;
                    }
                    else if (symbol == 18)
                    {
                        int repeat = source.ReadBits(7) + 11;
                        index += repeat - 1;
                    }
                    // Repeat branches subtract one from their step because this increment supplies
                    // the last one.
                    index++;
                }
                return codeLengths;
            }
        }

        /// <summary>
        /// Serves bits least-significant first: bitBuffer holds bitCount loaded bits, of which
        /// bitOffset are already consumed. Position counts consumed bits.
        /// </summary>
        private sealed class BitReader
        {
            private uint bitBuffer;
            private int bitOffset;
            private int bitCount;
            private System.IO.Stream stream;
            internal long Position;

            internal BitReader(System.IO.Stream input)
            {
                stream = input;
            }
            internal int ReadBits(int count)
            {
                Position += count;

                // n is the number of bits still missing; whole bytes load until it is covered.
                // Example: 3 bits buffered and count 5 give n = 2, so one byte is loaded.
                int n = count - (bitCount - bitOffset);

                while (n > 0)
                {
                    // ReadByte returns -1 at end of input, and the checked cast of -1 to uint
                    // throws OverflowException, so running out of input surfaces as that
                    // exception.
                    bitBuffer |= checked((uint)stream.ReadByte()) << bitCount;
                    bitCount += 8;
                    n -= 8;
                }

                // Shifts past consumed bits and masks the low count bits; count 4 uses mask 0xF.
                int result = (int)(bitBuffer >> bitOffset) & ((1 << count) - 1);

                bitOffset += count;

                // Once every loaded bit is used, the buffer is emptied.
                if (bitCount == bitOffset)
                {
                    bitCount = bitOffset = 0;
                    bitBuffer = 0;
                    return result;
                }

                // Drops fully consumed bytes so the 32-bit buffer never has to hold more than the
                // current read needs.
                if (bitOffset >= 8)
                {
                    bitBuffer >>= bitOffset;
                    bitCount -= bitOffset;
                    bitOffset = 0;
                }
                return result;
            }

            /// <summary>
            /// Buffered bits always come from whole bytes, so discarding them leaves the stream at
            /// the next byte boundary. Example: 5 bits into a byte, 3 are skipped and Position
            /// moves from 5 to 8.
            /// </summary>
            internal void AlignToByte()
            {
                int startbits = bitCount;
                int stopbits = bitOffset;
                if (startbits != stopbits)
                    Position += (bitCount - bitOffset);
                bitCount = bitOffset = 0;
                bitBuffer = 0;
            }
            /// <summary>
            /// Reads straight from the stream, bypassing the bit buffer, so it lines up only after
            /// AlignToByte; throws EndOfStreamException if input ends early.
            /// </summary>
            internal void ReadBytes(byte[] output, int offset, int count)
            {
                int total = 0;
                while (total < count)
                {
                    int numRead = stream.Read(output, offset + total, count - total);
                    if (numRead <= 0)
                        throw new EndOfStreamException();
                    total += numRead;
                    // Position is measured in bits, so each byte adds 8.
                    Position += numRead << 3;
                }
            }
        }

        /// <summary>
        /// Ring buffer keeping the last size bytes written; position is the next write index.
        /// </summary>
        private sealed class SlidingWindow
        {
            byte[] buffer;
            int position;
            internal int size;
            internal long TotalWritten;
            internal SlidingWindow(int windowSize)
            {
                size = windowSize;
                buffer = new byte[windowSize];
            }

            internal void WriteByte(byte value)
            {
                buffer[position++] = value;
                if (position == size)
                    position = 0;
                TotalWritten++;
            }

            internal void WriteBytes(byte[] data, int offset, int count)
            {
                TotalWritten += count;
                // Only the last size bytes can be kept, so they are copied to the start and
                // position restarts at 0.
                if (count >= size)
                {
                    System.Array.Copy(data, offset + count - size, buffer, 0, size);
                    position = 0;
                    return;
                }
                int sumNum = position + count;
                // A write that passes the end is split. Example: size 10, position 8, count 5 puts
                // 2 bytes at 8 and 9, 3 at 0 to 2, and leaves position at 3.
                if (sumNum > size)
                {
                    int tRead = size - position;
                    System.Array.Copy(data, offset, buffer, position, tRead);
                    sumNum = position + count - size;
                    System.Array.Copy(data, offset + tRead, buffer, 0, sumNum);
                    position = sumNum;
                }
                else
                {
                    System.Array.Copy(data, offset, buffer, position, count);
                    position += count;
                    if (position == size)
                        position = 0;
                }
            }
            /// <summary>
            /// Returns length bytes starting distance bytes before position, wrapping to the
            /// buffer's end. Example: size 10, position 2, distance 5, length 4 yields indexes 7,
            /// 8, 9, 0.
            /// </summary>
            internal byte[] ReadHistory(int distance, int length)
            {
                byte[] output = new byte[length];
                if (position >= distance)
                    System.Array.Copy(buffer, position - distance, output, 0, length);
                else
                {
                    int wrapped = distance - position;
                    if (wrapped < length)
                    {
                        System.Array.Copy(buffer, 0, output, wrapped, length - wrapped);
                        System.Array.Copy(buffer, size - wrapped, output, 0, wrapped);
                    }
                    else
                        System.Array.Copy(buffer, size - wrapped, output, 0, length);
                }
                return output;
            }
        }
    }
    /// <summary>
    /// Each holder class only declares a static Instance field of its own type, which stays null
    /// until some code assigns it.
    /// </summary>
    internal sealed class SharedInstanceHolder1
    {
        internal static SharedInstanceHolder1 Instance;
    }
    internal sealed class SharedInstanceHolder2
    {
        public static SharedInstanceHolder2 Instance;
    }
    internal sealed class SharedInstanceHolder3
    {
        internal static SharedInstanceHolder3 Instance;
    }
    internal sealed class SharedInstanceHolder4
    {
        internal static SharedInstanceHolder4 Instance;
    }
    internal sealed class SharedInstanceHolder5
    {
        internal static SharedInstanceHolder5 Instance;
    }
    internal sealed class SharedInstanceHolder6
    {
        internal static SharedInstanceHolder6 Instance;
    }
    internal sealed class SharedInstanceHolder7
    {
        internal static SharedInstanceHolder7 Instance;
    }
    internal sealed class SharedInstanceHolder8
    {
        public static SharedInstanceHolder8 Instance;
    }
    internal sealed class SharedInstanceHolder9
    {
        public static SharedInstanceHolder9 Instance;
    }
    internal sealed class SharedInstanceHolder10
    {
        public static SharedInstanceHolder10 Instance;
    }
    internal sealed class SharedInstanceHolder11
    {
        public static SharedInstanceHolder11 Instance;
    }
    internal sealed class SharedInstanceHolder12
    {
        public static SharedInstanceHolder12 Instance;
    }
}
