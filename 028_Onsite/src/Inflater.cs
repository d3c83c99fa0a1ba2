/*
 * Decompresses a bit-packed block stream in which each block holds either stored bytes or
 * Huffman-coded literals and back-references, and hands the output out through a pull-style Read.
 * Inflate calls Decoder.Read in a loop and writes each chunk to the output stream. Read reads a
 * block header through ReadBlockHeader whenever no block is active, then fills the caller's buffer
 * through InflateBlock. BitReader supplies fields least significant bit first and counts the bits
 * it consumes. OutputWindow keeps a circular history of emitted bytes so back-references can be
 * resolved, and a Decoder keeps all of this state between Read calls.
 */
using System;
using System.IO;

internal sealed class Inflater
{
    /// <summary>
    /// Copies the whole decoded stream into output 81920 bytes at a time and stops at the first
    /// Read that returns 0; neither stream is closed or flushed here.
    /// </summary>
    public static void Inflate(Stream input, Stream output)
    {
        byte[] buffer = new byte[81920];
        Inflater.Decoder decoder = new Inflater.Decoder(input);
        for (; ; )
        {
            int read = decoder.Read(buffer, 0, buffer.Length);
            if (read <= 0)
            {
                break;
            }
            output.Write(buffer, 0, read);
        }
    }

    /// <summary>
    /// All decoding position lives in fields, so Read can be called with any buffer size and
    /// continues exactly where the previous call stopped.
    /// </summary>
    public sealed class Decoder
    {
        public Decoder(Stream input)
        {
            this.bits = new Inflater.BitReader(input);
        }

        private Inflater.BitReader bits;

        private BlockTables tables;

        private bool isFinalBlock;

        /// <summary>
        /// Bytes still to copy from the current type-2 (stored) block.
        /// </summary>
        private int storedRemaining;

        private long blockStartBits;

        private long blockEndBits;

        private bool finished;

        /// <summary>
        /// Bytes of the current back-reference not yet delivered because the caller's buffer
        /// filled; the next InflateBlock finishes them first.
        /// </summary>
        private int copyRemaining;

        /// <summary>
        /// Set when symbol 256 is decoded, and set at the header for stored blocks so that
        /// InflateBlock never takes the Huffman branch for them.
        /// </summary>
        private bool endOfBlock;

        private Inflater.OutputWindow window = new Inflater.OutputWindow(32769);

        /// <summary>
        /// -1 means no block is active, which makes Read fetch the next header.
        /// </summary>
        private int blockType = -1;

        /// <summary>
        /// Kept with copyRemaining so that an interrupted back-reference can resume with the same
        /// distance.
        /// </summary>
        private int copyDistance = -1;

        /// <summary>
        /// Returns the number of bytes written, and 0 once the final block is used up. An
        /// InflateBlock result of 0 means the current block has nothing left, so blockType is reset
        /// and the next header is read; one call can therefore span several blocks.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0 || this.finished)
            {
                return 0;
            }
            int total = 0;
            while (total < count)
            {
                // ReadBlockHeader returns false only after a header carrying the final flag has
                // been processed, and that marks the decoder finished.
                while (this.blockType < 0 && !this.finished)
                {
                    this.finished = !this.ReadBlockHeader();
                }
                if (this.finished)
                {
                    break;
                }
                int read = this.InflateBlock(buffer, offset + total, count - total);
                if (read > 0)
                {
                    total += read;
                }
                else
                {
                    this.blockType = -1;
                }
            }
            return total;
        }

        /// <summary>
        /// Reads a 1-bit final flag and a 4-bit type: 2 is stored, 3 uses the fixed tables qj, and
        /// 12 reads tables from the stream. Any other type leaves tables and endOfBlock unchanged.
        /// </summary>
        private bool ReadBlockHeader()
        {
            if (this.isFinalBlock)
            {
                return false;
            }
            this.blockStartBits = this.bits.BitsRead;
            this.isFinalBlock = this.bits.ReadBits(1) > 0;
            this.blockType = this.bits.ReadBits(4);
            if (this.blockType == 2)
            {
                // Stored data starts on a byte boundary. The 16-bit length read after aligning
                // takes exactly two whole bytes, which empties the bit buffer so that ReadBytes
                // can then read straight from the stream.
                this.bits.AlignToByte();
                // The length is the raw 16-bit field XORed with a fixed constant.
                int length = this.bits.ReadBits(16) ^ 22752;
                this.storedRemaining = length;
                this.tables = null;
                this.endOfBlock = true;
            }
            else if (this.blockType == 3)
            {
                this.storedRemaining = 0;
                this.tables = DeflateTables.qj;
                this.endOfBlock = false;
            }
            else if (this.blockType == 12)
            {
                IntPair[] literalLengths;
                IntPair[] distanceLengths;
                this.ReadDynamicTables(this.bits, out literalLengths, out distanceLengths);
                this.storedRemaining = 0;
                this.tables = DeflateTables.qp(literalLengths, distanceLengths);
                this.endOfBlock = false;
            }
            this.blockEndBits = this.bits.BitsRead;
            return true;
        }

        /// <summary>
        /// Returns the number of bytes written, and 0 when the block is exhausted. For coded blocks
        /// it first finishes any pending back-reference, then decodes symbols until the buffer is
        /// full or symbol 256 appears. Symbols below 256 are literal bytes, and 257 to 285 start a
        /// back-reference whose length comes from DecodeLength and whose distance comes from
        /// DecodeDistance.
        /// </summary>
        private int InflateBlock(byte[] buffer, int offset, int count)
        {
            int start = offset;
            if (this.blockType == 2)
            {
                if (this.storedRemaining > 0)
                {
                    int num = Math.Min(count, this.storedRemaining);
                    // Stored bytes also go into the window so that later coded blocks can refer
                    // back to them.
                    this.bits.ReadBytes(buffer, offset, num);
                    this.window.WriteBlock(buffer, offset, num);
                    this.storedRemaining -= num;
                    count -= num;
                    offset += num;
                }
            }
            else if (!this.endOfBlock)
            {
                if (this.copyRemaining > 0)
                {
                    this.CopyFromHistory(buffer, ref offset, ref count);
                }
                if (count > 0)
                {
                    do
                    {
                        int symbol = Decoder.DecodeSymbol(this.bits, this.tables.rh);
                        // Once this is set, later calls skip the loop and return 0, which ends the
                        // block in Read.
                        this.endOfBlock = symbol == 256;
                        if (this.endOfBlock)
                        {
                            break;
                        }
                        if (symbol < 256)
                        {
                            buffer[offset++] = (byte)symbol;
                            this.window.WriteByte((byte)symbol);
                            count--;
                        }
                        else if (symbol <= 285)
                        {
                            int length = Decoder.DecodeLength(this.bits, symbol);
                            this.copyDistance = Decoder.DecodeDistance(this.bits, this.tables.ri);
                            this.copyRemaining = length;
                            this.CopyFromHistory(buffer, ref offset, ref count);
                        }
                    }
                    while (count > 0);
                }
            }
            this.blockEndBits = this.bits.BitsRead;
            return offset - start;
        }

        /// <summary>
        /// Delivers min(copyRemaining, count) bytes and leaves the rest in copyRemaining. Only
        /// min(n, distance) bytes are fetched, because a copy longer than its distance repeats that
        /// stretch. For example, distance 3 and 7 bytes with history ABC: the loop writes ABC
        /// twice, then the final copy writes A, giving ABCABCA. Each pass also appends to the
        /// window, so a resumed copy keeps continuing the pattern.
        /// </summary>
        private void CopyFromHistory(byte[] buffer, ref int offset, ref int count)
        {
            byte[] array = null;
            int num = Math.Min(this.copyRemaining, count);
            array = this.window.CopyHistory(this.copyDistance, Math.Min(num, this.copyDistance));
            count -= num;
            this.copyRemaining -= num;
            while (num > array.Length)
            {
                Array.Copy(array, 0, buffer, offset, array.Length);
                offset += array.Length;
                num -= array.Length;
                this.window.WriteBlock(array, 0, array.Length);
            }
            Array.Copy(array, 0, buffer, offset, num);
            offset += num;
            this.window.WriteBlock(array, 0, num);
        }

        /// <summary>
        /// Decodes and discards up to count bytes in 1024-byte chunks. Returns false if the stream
        /// ends first, and true at once when count is 0 or less.
        /// </summary>
        public bool SkipBytes(int count)
        {
            byte[] buffer = new byte[1024];
            int read;
            while (count > 0 && (read = this.Read(buffer, 0, Math.Min(1024, count))) > 0)
            {
                count -= read;
            }
            return count <= 0;
        }

        /// <summary>
        /// Decodes and throws away everything up to the end of the final block, which leaves the
        /// decoder finished.
        /// </summary>
        public void Drain()
        {
            byte[] i = new byte[1024];
            while (this.Read(i, 0, 1024) > 0)
            {
            }
        }

        /// <summary>
        /// Takes rf on a 1 bit and re on a 0 bit until it reaches a node whose rc is set, then
        /// returns that node's rd.
        /// </summary>
        private static int DecodeSymbol(Inflater.BitReader bits, HuffmanNode node)
        {
            while (node != null && !node.rc)
            {
                node = bits.ReadBits(1) > 0 ? node.rf : node.re;
            }
            return node.rd;
        }

        /// <summary>
        /// qp gives a base and an extra-bit count for the symbol; the extra bits, read as a plain
        /// number, are added to the base.
        /// </summary>
        private static int DecodeLength(Inflater.BitReader bits, int symbol)
        {
            int result;
            int num;
            DeflateTables.qp(symbol, out result, out num);
            if (num > 0)
            {
                return result + bits.ReadBits(num);
            }
            return result;
        }

        /// <summary>
        /// The decoded symbol indexes qn for a base and qo for the number of extra bits to add.
        /// </summary>
        private static int DecodeDistance(Inflater.BitReader bits, HuffmanNode root)
        {
            int symbol = Decoder.DecodeSymbol(bits, root);
            int baseDistance = DeflateTables.qn[symbol];
            int extraBits = DeflateTables.qo[symbol];
            if (extraBits <= 0)
            {
                return baseDistance;
            }
            return baseDistance + bits.ReadBits(extraBits);
        }

        /// <summary>
        /// Counts come from 5 bits plus 257, 5 bits plus 1, and 4 bits plus 4, so fields of 29, 29
        /// and 15 give 286, 30 and 19.
        /// </summary>
        private void ReadDynamicTables(Inflater.BitReader bits, out IntPair[] literalLengths, out IntPair[] distanceLengths)
        {
            int literalCount = bits.ReadBits(5) + 257;
            int distanceCount = bits.ReadBits(5) + 1;
            int codeLengthCount = bits.ReadBits(4) + 4;
            int[] order = DeflateTables.qk;
            int[] codeLengthLengths = new int[19];
            // Each 3-bit length is stored at the position qk gives for its turn; positions that
            // are never reached stay 0.
            for (int i = 0; i < codeLengthCount; i++)
            {
                codeLengthLengths[order[i]] = bits.ReadBits(3);
            }
            HuffmanNode codeLengthTree = DeflateTables.aqg(DeflateTables.qp(codeLengthLengths));
            // A single run-length sequence covers both alphabets, so a repeat can run from literal
            // lengths into distance lengths; the sequence is split at literalCount afterwards.
            int[] lengths = Decoder.ReadCodeLengths(bits, codeLengthTree, literalCount + distanceCount);
            literalLengths = new IntPair[literalCount];
            for (int i = 0; i < literalCount; i++)
            {
                literalLengths[i].Vertical = lengths[i];
            }
            DeflateTables.qp(literalLengths);
            distanceLengths = new IntPair[distanceCount];
            for (int i = 0; i < distanceCount; i++)
            {
                distanceLengths[i].Vertical = lengths[i + literalCount];
            }
            DeflateTables.qp(distanceLengths);
        }

        /// <summary>
        /// Symbols 0-15 are lengths themselves. 16 repeats the previous length 3-6 times, 17 skips
        /// 3-10 entries and 18 skips 11-138, and skipped entries stay 0. The -1 allows for the
        /// loop's own index++, so 18 with extra bits 5 covers 16 entries.
        /// </summary>
        private static int[] ReadCodeLengths(Inflater.BitReader bits, HuffmanNode root, int count)
        {
            int[] lengths = new int[count];
            for (int index = 0; index < count; index++)
            {
                int symbol = Decoder.DecodeSymbol(bits, root);
                if (symbol < 16)
                {
                    lengths[index] = symbol;
                }
                else if (symbol == 16)
                {
                    int repeat = bits.ReadBits(2) + 3;
                    for (int i = 0; i < repeat; i++)
                    {
                        lengths[index + i] = lengths[index - 1];
                    }
                    index += repeat - 1;
                }
                else if (symbol == 17)
                {
                    int repeat = bits.ReadBits(3) + 3;
                    index += repeat - 1;
                }
                else if (symbol == 18)
                {
                    int repeat = bits.ReadBits(7) + 11;
                    index += repeat - 1;
                }
            }
            return lengths;
        }
    }

    /// <summary>
    /// Each new byte is placed above the bits already buffered, and fields are taken from
    /// bitPosition upward.
    /// </summary>
    private sealed class BitReader
    {
        internal BitReader(Stream i)
        {
            this.stream = i;
        }

        /// <summary>
        /// For example, at position 5 of 8 buffered bits, ReadBits(4) loads one more byte, returns
        /// bits 5-8 and sets position to 9; the consumed bits are then shifted out, leaving 7 bits
        /// at position 0. At end of input ReadByte gives -1, and the checked cast throws
        /// OverflowException.
        /// </summary>
        internal int ReadBits(int count)
        {
            this.BitsRead += count;
            for (int needed = count - (this.bitCount - this.bitPosition); needed > 0; needed -= 8)
            {
                this.bitBuffer |= checked((uint)this.stream.ReadByte()) << this.bitCount;
                this.bitCount += 8;
            }
            int result = (int)(this.bitBuffer >> this.bitPosition) & ((1 << count) - 1);
            this.bitPosition += count;
            // When every buffered bit has been used, the reader is reset so that it is
            // byte-aligned with the stream.
            if (this.bitCount == this.bitPosition)
            {
                this.bitCount = this.bitPosition = 0;
                this.bitBuffer = 0u;
                return result;
            }
            // Shifting out consumed bits keeps bitPosition below 8, so the 32-bit buffer cannot
            // overflow.
            if (this.bitPosition >= 8)
            {
                this.bitBuffer >>= this.bitPosition;
                this.bitCount -= this.bitPosition;
                this.bitPosition = 0;
            }
            return result;
        }

        /// <summary>
        /// Drops the unread bits in the buffer but still counts them in BitsRead.
        /// </summary>
        internal void AlignToByte()
        {
            if (this.bitCount != this.bitPosition)
            {
                this.BitsRead += this.bitCount - this.bitPosition;
            }
            this.bitCount = this.bitPosition = 0;
            this.bitBuffer = 0u;
        }

        /// <summary>
        /// Reads from the stream directly and ignores the bit buffer, so it is only valid when that
        /// buffer is empty. Throws EndOfStreamException if the stream ends first.
        /// </summary>
        internal void ReadBytes(byte[] i, int @as, int by)
        {
            while (by > 0)
            {
                int num = this.stream.Read(i, @as, by);
                if (num <= 0)
                {
                    throw new EndOfStreamException();
                }
                this.BitsRead += (long)(num << 3);
                @as += num;
                by -= num;
            }
        }

        private Stream stream;

        internal long BitsRead = 0L;

        private uint bitBuffer = 0u;

        private int bitPosition = 0;

        private int bitCount = 0;
    }

    /// <summary>
    /// Ring buffer of the last size bytes written; position is the next write index, and
    /// TotalWritten counts every byte ever written.
    /// </summary>
    private sealed class OutputWindow
    {
        internal OutputWindow(int i)
        {
            this.size = i;
            this.buffer = new byte[i];
        }

        internal void WriteByte(byte i)
        {
            this.buffer[this.position++] = i;
            if (this.position >= this.size)
            {
                this.position = 0;
            }
            this.TotalWritten += 1L;
        }

        /// <summary>
        /// A block at least size long keeps only its last size bytes. A block that passes the end
        /// is split across the wrap. Otherwise it is copied in place.
        /// </summary>
        internal void WriteBlock(byte[] data, int offset, int count)
        {
            this.TotalWritten += (long)count;
            if (count >= this.size)
            {
                Array.Copy(data, offset + count - this.size, this.buffer, 0, this.size);
                this.position = 0;
                return;
            }
            if (this.position + count > this.size)
            {
                int firstPart = this.size - this.position;
                int secondPart = this.position + count - this.size;
                Array.Copy(data, offset, this.buffer, this.position, firstPart);
                Array.Copy(data, offset + firstPart, this.buffer, 0, secondPart);
                this.position = secondPart;
                return;
            }
            Array.Copy(data, offset, this.buffer, this.position, count);
            this.position += count;
            if (this.position == this.size)
            {
                this.position = 0;
            }
        }

        /// <summary>
        /// Returns length bytes starting distance back from position and reads across the wrap. For
        /// example, at position 2 with distance 5 and length 4, it takes 3 bytes from the end and 1
        /// from index 0. It expects length no larger than distance and distance no larger than
        /// size.
        /// </summary>
        internal byte[] CopyHistory(int distance, int length)
        {
            byte[] array = new byte[length];
            if (this.position >= distance)
            {
                Array.Copy(this.buffer, this.position - distance, array, 0, length);
                return array;
            }
            int num = distance - this.position;
            if (num >= length)
            {
                Array.Copy(this.buffer, this.size - num, array, 0, length);
                return array;
            }
            Array.Copy(this.buffer, this.size - num, array, 0, num);
            Array.Copy(this.buffer, 0, array, num, length - num);
            return array;
        }

        private byte[] buffer;

        private int position = 0;

        internal int size;

        internal long TotalWritten = 0L;
    }
}
