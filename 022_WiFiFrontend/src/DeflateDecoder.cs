/*
 * Decompresses a block-structured, bit-packed stream into bytes, decoding only as much as each
 * caller asks for. CopyStream drives an Inflater in 4096-byte chunks. The Inflater reads each
 * block header through a BitReader, then emits stored bytes, literals or back-references. Every
 * output byte also goes into an OutputWindow holding the last 32769 bytes, so later matches can
 * copy from it. The current block, its trees and any unfinished match persist between Read calls,
 * so one match can be split across two calls.
 */
using System;
using System.IO;

internal sealed class DeflateDecoder
{
    /// <summary>
    /// Read returns 0 only after the final block is done, so this loop runs to the end of the data.
    /// </summary>
    public static void CopyStream(Stream input, Stream output)
    {
        byte[] buffer = new byte[4096];
        Inflater inflater = new Inflater(input);
        int read;
        while ((read = inflater.Read(buffer, 0, buffer.Length)) > 0)
        {
            output.Write(buffer, 0, read);
        }
    }

    public sealed class Inflater
    {
        /// <summary>
        /// Values compared against the 3-bit type field read in ReadBlockHeader.
        /// </summary>
        private const int StoredBlock = 2;
        private const int DynamicBlock = 1;
        private const int FixedBlock = 6;

        private BitReader bitReader;
        private HuffmanTrees trees;
        private bool isFinalBlock;
        /// <summary>
        /// Bytes still to copy from the current stored block.
        /// </summary>
        private int storedRemaining;
        /// <summary>
        /// Bit offsets taken at the start of the header and after the latest header or data read.
        /// </summary>
        private long blockStart;
        private long blockEnd;
        /// <summary>
        /// Set once ReadBlockHeader reports no further block; Read then returns 0 at once.
        /// </summary>
        private bool finished;
        /// <summary>
        /// Bytes of the current back-reference not yet delivered because the caller's buffer
        /// filled.
        /// </summary>
        private int matchRemaining;
        /// <summary>
        /// True after the end-of-block symbol; stored blocks set it at the header because they
        /// contain no symbols.
        /// </summary>
        private bool endOfBlock;
        /// <summary>
        /// ReadBlockData rejects any match distance larger than this window's size.
        /// </summary>
        private OutputWindow window = new OutputWindow(32769);
        /// <summary>
        /// -1 means no block is active, which makes Read fetch the next header.
        /// </summary>
        private int blockType = -1;
        private int matchDistance = -1;

        public Inflater(Stream input)
        {
            bitReader = new BitReader(input);
        }

        /// <summary>
        /// Fills up to count bytes, crossing block boundaries as needed. A block that yields 0
        /// bytes counts as exhausted: blockType returns to -1 and the next header is read. The
        /// result is short only when the last block ends, e.g. with 100 bytes left and count 4096
        /// it returns 100, then 0 on the next call.
        /// </summary>
        public int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0 || finished)
                return 0;

            int total = 0;
            while (total < count)
            {
                while (blockType < 0 && !finished)
                {
                    finished = !ReadBlockHeader();
                }
                if (finished)
                    break;

                int read = ReadBlockData(buffer, offset + total, count - total);
                if (read > 0)
                {
                    total += read;
                }
                else
                {
                    blockType = -1;
                }
            }
            return total;
        }

        /// <summary>
        /// Returns false only when the previous block carried the final flag; otherwise it reads
        /// the flag and the type and sets up that block's state.
        /// </summary>
        private bool ReadBlockHeader()
        {
            if (isFinalBlock)
                return false;

            blockStart = bitReader.totalBitsRead;
            isFinalBlock = bitReader.ReadBits(1) > 0;
            blockType = bitReader.ReadBits(3);
            if (blockType == StoredBlock)
            {
                // Stored data starts on a byte boundary, so the unread bits of the current byte
                // are dropped before the 16-bit length is read.
                bitReader.AlignToByte();
                // The 16-bit field is XORed with a fixed constant, and the result is the byte
                // count for this block.
                int length = bitReader.ReadBits(16) ^ 0x6B7B;
                storedRemaining = length;
                trees = null;
                // Setting endOfBlock keeps the symbol-decoding branch of ReadBlockData from
                // running on stored data.
                endOfBlock = true;
            }
            else if (blockType == FixedBlock)
            {
                // Fixed blocks reuse shared prebuilt trees; dynamic blocks build new ones from
                // code lengths read out of the stream.
                trees = InflateTables.FixedTrees;
                endOfBlock = false;
                storedRemaining = 0;
            }
            else if (blockType == DynamicBlock)
            {
                CodeEntry[] literalCodes;
                CodeEntry[] distanceCodes;
                ReadDynamicCodes(bitReader, out literalCodes, out distanceCodes);
                trees = InflateTables.BuildTrees(literalCodes, distanceCodes);
                storedRemaining = 0;
                endOfBlock = false;
            }
            blockEnd = bitReader.totalBitsRead;
            return true;
        }

        /// <summary>
        /// Returns the number of bytes written to buffer from the current block. A result of 0
        /// means the stored bytes are used up or the end-of-block symbol was already seen, and Read
        /// takes that as the signal to move to the next block.
        /// </summary>
        private int ReadBlockData(byte[] buffer, int offset, int count)
        {
            int start = offset;
            if (blockType == StoredBlock)
            {
                if (storedRemaining > 0)
                {
                    int length = Math.Min(count, storedRemaining);
                    bitReader.ReadBytes(buffer, offset, length);
                    // Stored bytes also enter the window, so that later blocks can refer back to
                    // them.
                    window.Write(buffer, offset, length);
                    storedRemaining -= length;
                    count -= length;
                    offset += length;
                }
            }
            else if (!endOfBlock)
            {
                // A match left over from the previous call is finished before any new symbol is
                // decoded.
                if (matchRemaining > 0)
                {
                    CopyMatch(buffer, ref offset, ref count);
                }

                while (count > 0)
                {
                    int symbol = DecodeSymbol(bitReader, trees.LiteralTree);
                    // Symbol 256 ends the block without using any output space; the bytes produced
                    // so far are still returned.
                    endOfBlock = symbol == 256;
                    if (endOfBlock)
                        break;

                    if (symbol < 256)
                    {
                        buffer[offset++] = (byte)symbol;
                        window.WriteByte((byte)symbol);
                        count--;
                    }
                    else if (symbol <= 285)
                    {
                        // For symbols 257 to 285, the length's extra bits come before the distance
                        // code in the stream.
                        int length = ReadLength(bitReader, symbol);
                        int distance = ReadDistance(bitReader, trees.DistanceTree);
                        // A distance of 1 means the byte written most recently.
                        if (distance < 1 || distance > window.size)
                            throw new InvalidDataException("Invalid match distance.");
                        matchRemaining = length;
                        matchDistance = distance;
                        // When count runs out, CopyMatch delivers only part of the match, and the
                        // rest stays in matchRemaining for the next call.
                        CopyMatch(buffer, ref offset, ref count);
                    }
                }
            }
            blockEnd = bitReader.totalBitsRead;
            return offset - start;
        }

        /// <summary>
        /// Copies min(matchRemaining, count) bytes. When the distance is shorter than the length,
        /// the source overlaps the output, so the last distance bytes are fetched once and
        /// repeated. E.g. distance 2 after "ab" with length 5 gives chunk "ab" and writes ab, ab,
        /// a. A resumed match fetches again at the same distance, which still lines up because the
        /// pattern repeats with period distance.
        /// </summary>
        private void CopyMatch(byte[] buffer, ref int offset, ref int count)
        {
            int length = Math.Min(matchRemaining, count);
            byte[] chunk = window.GetRecentBytes(matchDistance, Math.Min(length, matchDistance));
            count = count - length;
            matchRemaining = matchRemaining - length;
            // Each repeat is also written to the window, keeping the window in step with what the
            // caller received.
            while (length > chunk.Length)
            {
                Array.Copy(chunk, 0, buffer, offset, chunk.Length);
                offset = offset + chunk.Length;
                length -= chunk.Length;
                window.Write(chunk, 0, chunk.Length);
            }
            Array.Copy(chunk, 0, buffer, offset, length);
            offset = offset + length;
            window.Write(chunk, 0, length);
        }

        /// <summary>
        /// Decodes and drops up to count bytes in 1024-byte steps. Returns true when all of them
        /// were skipped, or false if the data ended first; a count of 0 or less returns true at
        /// once.
        /// </summary>
        public bool Skip(int count)
        {
            byte[] buffer = new byte[1024];
            int read;
            while (count > 0 && (read = Read(buffer, 0, Math.Min(1024, count))) > 0)
            {
                count -= read;
            }
            return count <= 0;
        }

        /// <summary>
        /// Decodes to the end of the data and throws the output away; after this, Read returns 0.
        /// </summary>
        public void Discard()
        {
            byte[] buffer = new byte[1024];
            while (Read(buffer, 0, 1024) > 0)
            {
            }
        }

        /// <summary>
        /// Walks the tree one bit at a time, 1 to Right and 0 to Left, until it reaches a leaf. A
        /// null branch means the bits form no assigned code, and the method throws
        /// InvalidDataException.
        /// </summary>
        private static int DecodeSymbol(BitReader reader, HuffmanNode node)
        {
            while (node != null && !node.IsLeaf)
            {
                if (reader.ReadBits(1) > 0)
                {
                    node = node.Right;
                }
                else
                {
                    node = node.Left;
                }
            }
            if (node == null)
                throw new InvalidDataException("Invalid Huffman code.");
            return node.Symbol;
        }

        /// <summary>
        /// The result is the symbol's base length from InflateTables plus the value of its extra
        /// bits, read least-significant first.
        /// </summary>
        private static int ReadLength(BitReader reader, int symbol)
        {
            int baseLength;
            int extraBits;
            InflateTables.GetLengthInfo(symbol, out baseLength, out extraBits);
            if (extraBits > 0)
                return baseLength + reader.ReadBits(extraBits);
            return baseLength;
        }

        private static int ReadDistance(BitReader reader, HuffmanNode tree)
        {
            int symbol = DecodeSymbol(reader, tree);
            // A decoded symbol beyond the end of either distance table is rejected before it is
            // used as an index.
            if (symbol >= InflateTables.DistanceBase.Length || symbol >= InflateTables.DistanceExtraBits.Length)
                throw new InvalidDataException("Invalid distance code.");
            int baseDistance = InflateTables.DistanceBase[symbol];
            int extraBits = InflateTables.DistanceExtraBits[symbol];
            if (extraBits > 0)
                return baseDistance + reader.ReadBits(extraBits);
            return baseDistance;
        }

        /// <summary>
        /// Reads the counts of literal/length codes (257 to 288), distance codes (1 to 32) and
        /// code-length codes (4 to 19). It then reads the code-length code lengths, 3 bits each, in
        /// CodeLengthOrder. These build a small tree that decodes one combined length sequence.
        /// That sequence is split into literal lengths followed by distance lengths, and each half
        /// gets its codes assigned.
        /// </summary>
        private void ReadDynamicCodes(BitReader reader, out CodeEntry[] literalCodes, out CodeEntry[] distanceCodes)
        {
            int literalCount = reader.ReadBits(5) + 257;
            int distanceCount = reader.ReadBits(5) + 1;
            int codeLengthCount = reader.ReadBits(4) + 4;
            int[] order = InflateTables.CodeLengthOrder;
            // Entries beyond codeLengthCount stay 0, so their symbols get no code.
            int[] codeLengthLengths = new int[19];
            for (int i = 0; i < codeLengthCount; i++)
            {
                codeLengthLengths[order[i]] = reader.ReadBits(3);
            }

            CodeEntry[] codeLengthCodes = InflateTables.CreateCodes(codeLengthLengths);
            HuffmanNode codeLengthTree = InflateTables.BuildTree(codeLengthCodes);
            // Both alphabets are read as one run, so a repeat code may run from the literal part
            // into the distance part.
            int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

            literalCodes = new CodeEntry[literalCount];
            for (int i = 0; i < literalCount; i++)
            {
                literalCodes[i].Length = lengths[i];
            }
            InflateTables.AssignCodes(literalCodes);

            distanceCodes = new CodeEntry[distanceCount];
            for (int i = 0; i < distanceCount; i++)
            {
                distanceCodes[i].Length = lengths[i + literalCount];
            }
            InflateTables.AssignCodes(distanceCodes);
        }

        /// <summary>
        /// Symbols 0 to 15 are lengths in themselves. 16 repeats the previous length 3 to 6 times,
        /// 17 gives 3 to 10 zeros and 18 gives 11 to 138 zeros; zeros need no writes because the
        /// array starts zeroed. Each branch leaves index on the last slot it filled, and the shared
        /// index++ moves past it. E.g. at index 5, symbol 17 with extra bits 2 covers slots 5 to 9,
        /// and index becomes 10.
        /// </summary>
        private static int[] ReadCodeLengths(BitReader reader, HuffmanNode tree, int total)
        {
            int[] lengths = new int[total];
            int index = 0;
            while (index < total)
            {
                int symbol = DecodeSymbol(reader, tree);
                if (symbol < 16)
                {
                    lengths[index] = symbol;
                }
                else if (symbol == 16)
                {
                    int repeat = reader.ReadBits(2) + 3;
                    // A repeat needs an earlier length to copy, and no run may go past total.
                    if (index == 0 || index + repeat > total)
                        throw new InvalidDataException("Invalid code length repeat.");
                    for (int k = 0; k < repeat; k++)
                    {
                        lengths[index + k] = lengths[index - 1];
                    }
                    index += repeat - 1;
                }
                else if (symbol == 17)
                {
                    int zeros = reader.ReadBits(3) + 3;
                    if (index + zeros > total)
                        throw new InvalidDataException("Invalid code length repeat.");
                    index += zeros - 1;
                }
                else if (symbol == 18)
                {
                    int zeros = reader.ReadBits(7) + 11;
                    if (index + zeros > total)
                        throw new InvalidDataException("Invalid code length repeat.");
                    index += zeros - 1;
                }
                else
                {
                    throw new InvalidDataException("Invalid code length symbol.");
                }
                index++;
            }
            return lengths;
        }
    }

    /// <summary>
    /// Serves bits least-significant first from a 32-bit buffer that is refilled one byte at a
    /// time. bitPosition is the next unread bit, and bitCount is the number of bits loaded.
    /// </summary>
    private sealed class BitReader
    {
        private uint buffer;
        private int bitPosition;
        private int bitCount;
        private Stream stream;
        internal long totalBitsRead;

        internal BitReader(Stream stream)
        {
            this.stream = stream;
        }

        internal int ReadBits(int count)
        {
            // totalBitsRead counts bits consumed by callers, not bytes fetched from the stream.
            totalBitsRead += count;
            int needed = count - (bitCount - bitPosition);
            while (needed > 0)
            {
                // When the stream has ended, ReadByte returns -1 and the checked cast throws
                // OverflowException.
                buffer |= checked((uint)stream.ReadByte()) << bitCount;
                bitCount += 8;
                needed -= 8;
            }

            // Masks count bits starting at bitPosition: e.g. buffer 0b10110110 with bitPosition 1
            // and count 3 gives 0b011, which is 3.
            int result = (int)(buffer >> bitPosition) & ((1 << count) - 1);
            bitPosition += count;
            // When every loaded bit has been used, the buffer resets. Otherwise consumed bits are
            // shifted out once 8 or more have been used, so bitPosition stays below 8 between
            // calls.
            if (bitCount == bitPosition)
            {
                bitPosition = bitCount = 0;
                buffer = 0u;
            }
            else if (bitPosition >= 8)
            {
                buffer >>= bitPosition;
                bitCount -= bitPosition;
                bitPosition = 0;
            }
            return result;
        }

        /// <summary>
        /// A ReadBits call leaves fewer than 8 unread bits, and those are the rest of the last byte
        /// loaded. Dropping them, and counting them as read, therefore skips exactly to the next
        /// byte boundary.
        /// </summary>
        internal void AlignToByte()
        {
            if (bitCount != bitPosition)
            {
                totalBitsRead += bitCount - bitPosition;
            }
            bitCount = bitPosition = 0;
            buffer = 0u;
        }

        internal void ReadBytes(byte[] target, int offset, int count)
        {
            // Reads until count bytes have arrived; the bit count follows each actual read, and a
            // stream that ends first throws.
            while (count > 0)
            {
                int read = stream.Read(target, offset, count);
                if (read <= 0)
                    throw new EndOfStreamException();
                totalBitsRead += read << 3;
                offset += read;
                count -= read;
            }
        }
    }

    /// <summary>
    /// A circular buffer of the most recent size bytes written. position is where the next byte
    /// goes, so the newest byte sits just before it.
    /// </summary>
    private sealed class OutputWindow
    {
        private byte[] data;
        private int position;
        internal int size;
        /// <summary>
        /// Counts every byte passed in, including bytes since overwritten.
        /// </summary>
        internal long totalWritten;

        internal OutputWindow(int size)
        {
            this.size = size;
            data = new byte[size];
        }

        internal void WriteByte(byte value)
        {
            data[position++] = value;
            if (position >= size)
            {
                position = 0;
            }
            totalWritten++;
        }

        internal void Write(byte[] source, int offset, int count)
        {
            totalWritten += count;
            // A write at least as large as the window keeps only its last size bytes, in order
            // from index 0. position becomes 0, so the newest byte sits at the end of the array.
            if (count >= size)
            {
                Array.Copy(source, offset + count - size, data, 0, size);
                position = 0;
                return;
            }

            // Wraps around: e.g. size 10, position 8 and count 5 put 2 bytes at 8..9 and 3 bytes
            // at 0..2, leaving position at 3.
            if (position + count > size)
            {
                int first = size - position;
                int second = position + count - size;
                Array.Copy(source, offset, data, position, first);
                Array.Copy(source, offset + first, data, 0, second);
                position = second;
                return;
            }

            Array.Copy(source, offset, data, position, count);
            position += count;
            if (position == size)
            {
                position = 0;
            }
        }

        /// <summary>
        /// Returns length bytes starting distance bytes back from the newest byte. A start before
        /// index 0 is taken from the end of the array and continues at 0. E.g. size 10, position 2,
        /// distance 5 and length 4 read indexes 7..9, then index 0. CopyMatch keeps length no
        /// larger than distance, so the copy never reaches past position.
        /// </summary>
        internal byte[] GetRecentBytes(int distance, int length)
        {
            byte[] result = new byte[length];
            if (position < distance)
            {
                int wrapped = distance - position;
                if (wrapped >= length)
                {
                    Array.Copy(data, size - wrapped, result, 0, length);
                }
                else
                {
                    Array.Copy(data, size - wrapped, result, 0, wrapped);
                    Array.Copy(data, 0, result, wrapped, length - wrapped);
                }
            }
            else
            {
                Array.Copy(data, position - distance, result, 0, length);
            }
            return result;
        }
    }
}
