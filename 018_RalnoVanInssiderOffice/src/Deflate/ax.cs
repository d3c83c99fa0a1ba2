/*
 * Decompresses a bit-packed stream of Huffman-coded literals and back-references into bytes.
 * Inflater.Inflate pulls 4096-byte chunks from an InflateReader. The reader parses each block
 * header through BitReader, then either copies a stored block straight from the input or decodes
 * symbols by walking HuffmanNode trees one bit at a time. Every output byte is also written into a
 * SlidingWindow, and back-references are served from that window, so the window must receive bytes
 * in the order they are returned. A match longer than the caller's buffer is carried across Read
 * calls in copyLength and copyDistance.
 */
namespace Deflate
{
    using System;
    using System.IO;

    /// <summary>
    /// Growable int list whose capacity starts at 16 and doubles when full, so the 17th Add copies
    /// everything into a 32-slot array.
    /// </summary>
    internal sealed class IntList
    {
        private int[] items;
        private int count;

        public int Count { get { return count; } }

        public int this[int index]
        {
            get
            {
                return items[index];
            }
        }

        public IntList()
        {
            items = new int[16];
        }
        
        /// <summary>
        /// Returns the index the value was stored at, which is the count before adding.
        /// </summary>
        public int Add(int value)
        {
            if (count == items.Length)
            {
                int[] grown = new int[count * 2];
                Array.Copy(items, 0, grown, 0, count);
                items = grown;
            }
            items[count] = value;
            return count++;
        }

        /// <summary>
        /// Copies only the first count slots, so unused capacity is not part of the result.
        /// </summary>
        public int[] ToArray()
        {
            int[] result = new int[count];
            Array.Copy(items, 0, result, 0, count);
            return result;
        }
    }

    /// <summary>
    /// One node of a decoding tree; DecodeSymbol steps to Right on a 1 bit and Left on a 0 bit, and
    /// reads Symbol only where IsLeaf is set.
    /// </summary>
    internal sealed class HuffmanNode
    {
        internal bool IsLeaf;
        internal ushort Symbol;
        internal HuffmanNode Left;
        internal HuffmanNode Right;
    }

    /// <summary>
    /// LiteralTree yields literal bytes, the block-end symbol 256 and length symbols up to 285;
    /// DistanceTree yields the codes DecodeDistance turns into distances.
    /// </summary>
    internal sealed class HuffmanTrees
    {
        internal HuffmanNode LiteralTree;
        internal HuffmanNode DistanceTree;
    }

    internal sealed class Inflater
    {
        /// <summary>
        /// Loops until InflateReader.Read returns 0, which happens only after the final block is
        /// exhausted.
        /// </summary>
        public static void Inflate(Stream input, Stream output)
        {
            byte[] buffer = new byte[4096];
            InflateReader reader = new InflateReader(input);
            int read;
            while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, read);
            }
        }

        public sealed class InflateReader
        {
            private BitReader bits;
            private HuffmanTrees trees;
            private bool isFinalBlock;
            /// <summary>
            /// Bytes still to copy from the current stored block (type 11).
            /// </summary>
            private int storedRemaining;
            private long blockStart;
            private long position;
            private bool endOfStream;
            /// <summary>
            /// Part of the current back-reference not yet emitted because the caller's buffer
            /// filled; ReadBlockData resumes it with copyDistance before decoding anything new.
            /// </summary>
            private int copyLength;
            private bool endOfBlock;
            /// <summary>
            /// History for back-references; ReadBlockData rejects distances larger than its Size.
            /// </summary>
            private SlidingWindow window = new SlidingWindow(32769);
            /// <summary>
            /// -1 means no block is active, so Read must parse a new header first.
            /// </summary>
            private int blockType = -1;
            private int copyDistance = -1;

            public InflateReader(Stream input)
            {
                bits = new BitReader(input);
            }
            
            /// <summary>
            /// Fills the buffer across block boundaries: a ReadBlockData result of 0 means the
            /// current block is finished, so blockType is reset and the next header is read.
            /// Returns less than count only when the final block has ended, and once endOfStream is
            /// set every later call returns 0.
            /// </summary>
            public int Read(byte[] buffer, int offset, int count)
            {
                if (count == 0 || endOfStream)
                {
                    return 0;
                }
                int total = 0;
                while (total < count)
                {
                    // ReadBlockHeader returns false only when the previous header carried the
                    // final flag, which ends the stream.
                    while (blockType < 0 && !endOfStream)
                    {
                        endOfStream = !ReadBlockHeader();
                    }
                    if (endOfStream)
                    {
                        break;
                    }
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
            /// Reads one final-block flag bit and a 4-bit block type. Type 11 is stored and sets
            /// endOfBlock so the Huffman branch never runs; type 9 takes its trees from
            /// InflateTables.wa; type 10 reads its own trees from the stream.
            /// </summary>
            private bool ReadBlockHeader()
            {
                if (isFinalBlock)
                {
                    return false;
                }
                blockStart = bits.Position;
                isFinalBlock = bits.ReadBits(1) > 0;
                blockType = bits.ReadBits(4);
                if (blockType == 11)
                {
                    // Drops the unread bits of the current byte so the 16-bit length and the
                    // ReadBytes that follow start on whole bytes.
                    bits.AlignToByte();
                    storedRemaining = bits.ReadBits(16) ^ 0x3A1D;
                    trees = null;
                    endOfBlock = true;
                }
                else if (blockType == 9)
                {
                    storedRemaining = 0;
                    trees = InflateTables.wa;
                    endOfBlock = false;
                }
                else if (blockType == 10)
                {
                    HuffmanEntry[] literals;
                    HuffmanEntry[] distances;
                    ReadDynamicTrees(bits, out literals, out distances);
                    storedRemaining = 0;
                    trees = InflateTables.wi(literals, distances);
                    endOfBlock = false;
                }
                position = bits.Position;
                return true;
            }

            /// <summary>
            /// Returns the number of bytes placed in buffer, and 0 means the block is over. For a
            /// stored block that happens once storedRemaining reaches 0. For a Huffman block it
            /// happens once symbol 256 is decoded, because endOfBlock then skips all decoding.
            /// </summary>
            private int ReadBlockData(byte[] buffer, int offset, int count)
            {
                int start = offset;
                if (blockType == 11)
                {
                    if (storedRemaining > 0)
                    {
                        int length = Math.Min(count, storedRemaining);
                        bits.ReadBytes(buffer, offset, length);
                        // Stored bytes go into the window as well, because later blocks may refer
                        // back into them.
                        window.Write(buffer, offset, length);
                        storedRemaining -= length;
                        count -= length;
                        offset += length;
                    }
                }
                else if (!endOfBlock)
                {
                    // Finishes a match cut short by the previous call before any new symbol is
                    // decoded.
                    if (copyLength > 0)
                    {
                        CopyMatch(buffer, ref offset, ref count);
                    }
                    while (count > 0)
                    {
                        int symbol = DecodeSymbol(bits, trees.LiteralTree);
                        endOfBlock = symbol == 256;
                        if (endOfBlock)
                        {
                            break;
                        }
                        if (symbol < 256)
                        {
                            buffer[offset++] = (byte)symbol;
                            window.WriteByte((byte)symbol);
                            count--;
                        }
                        else if (symbol <= 285)
                        {
                            // A length symbol is always followed by a distance code read from the
                            // distance tree.
                            int length = ReadLength(bits, symbol);
                            int distance = DecodeDistance(bits, trees.DistanceTree);
                            if (distance < 1 || distance > window.Size)
                            {
                                throw new InvalidDataException("Invalid back-reference distance.");
                            }
                            copyDistance = distance;
                            copyLength = length;
                            CopyMatch(buffer, ref offset, ref count);
                        }
                    }
                }
                position = bits.Position;
                return offset - start;
            }

            /// <summary>
            /// Emits up to count bytes of the pending match. History is fetched for at most
            /// copyDistance bytes and repeated when the length exceeds the distance. This
            /// reproduces an overlapping copy: with the window ending in "ab", distance 2 and
            /// length 5, history is "ab" and the output is "ab", "ab", then "a". Whatever is not
            /// emitted stays in copyLength.
            /// </summary>
            private void CopyMatch(byte[] buffer, ref int offset, ref int count)
            {
                int remaining = Math.Min(copyLength, count);
                byte[] history = window.CopyFromHistory(copyDistance, Math.Min(remaining, copyDistance));
                count -= remaining;
                copyLength -= remaining;
                while (remaining > history.Length)
                {
                    Array.Copy(history, 0, buffer, offset, history.Length);
                    offset += history.Length;
                    remaining -= history.Length;
                    window.Write(history, 0, history.Length);
                }
                Array.Copy(history, 0, buffer, offset, remaining);
                offset += remaining;
                window.Write(history, 0, remaining);
            }

            /// <summary>
            /// Decodes and discards count bytes in steps of at most 1024, and returns false if the
            /// stream ended before that many were produced.
            /// </summary>
            public bool SkipBytes(int count)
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
            /// Decodes and discards everything up to the end of the final block.
            /// </summary>
            public void Drain()
            {
                byte[] buffer = new byte[1024];
                while (Read(buffer, 0, 1024) > 0)
                {
                }
            }
            
            /// <summary>
            /// Walks from the root one bit per level until it reaches a leaf. A missing child means
            /// the bits match no code, and this raises InvalidDataException.
            /// </summary>
            private static int DecodeSymbol(BitReader bits, HuffmanNode node)
            {
                while (node != null && !node.IsLeaf)
                {
                    node = bits.ReadBits(1) > 0 ? node.Right : node.Left;
                }
                if (node == null)
                {
                    throw new InvalidDataException("Invalid Huffman code.");
                }
                return node.Symbol;
            }

            /// <summary>
            /// The extra bits are added to the base, so a base B with n extra bits yields B through
            /// B + 2^n − 1.
            /// </summary>
            private static int ReadLength(BitReader bits, int symbol)
            {
                int baseValue;
                int extraBits;
                InflateTables.wi(symbol, out baseValue, out extraBits);
                if (extraBits > 0)
                {
                    return baseValue + bits.ReadBits(extraBits);
                }
                return baseValue;
            }

            /// <summary>
            /// Same base-plus-extra-bits scheme as ReadLength, applied to the decoded distance
            /// code.
            /// </summary>
            private static int DecodeDistance(BitReader bits, HuffmanNode tree)
            {
                int code = DecodeSymbol(bits, tree);
                int distance = InflateTables.we[code];
                int extraBits = InflateTables.wf[code];
                if (extraBits <= 0)
                {
                    return distance;
                }
                return distance + bits.ReadBits(extraBits);
            }

            /// <summary>
            /// Header counts are offsets from minimums. Raw values of 0 give 257 literal lengths, 1
            /// distance length and 4 code-length lengths; the maxima are 288, 32 and 19. The
            /// code-length tree then decodes one run of lengths, which is split at literalCount.
            /// </summary>
            private static void ReadDynamicTrees(BitReader bits, out HuffmanEntry[] literals, out HuffmanEntry[] distances)
            {
                int literalCount = bits.ReadBits(5) + 257;
                int distanceCount = bits.ReadBits(5) + 1;
                int codeLengthCount = bits.ReadBits(4) + 4;
                int[] order = InflateTables.wb;
                // Sized for the largest codeLengthCount of 19; entries not read stay 0.
                int[] codeLengthLengths = new int[19];
                for (int i = 0; i < codeLengthCount; i++)
                {
                    codeLengthLengths[order[i]] = bits.ReadBits(3);
                }
                HuffmanNode codeLengthTree = InflateTables.axu(InflateTables.wi(codeLengthLengths));
                // Literal and distance lengths are decoded as one sequence, so a repeat run may
                // cross from the literal part into the distance part.
                int[] lengths = ReadCodeLengths(bits, codeLengthTree, literalCount + distanceCount);
                literals = new HuffmanEntry[literalCount];
                for (int i = 0; i < literalCount; i++)
                {
                    literals[i].wy = lengths[i];
                }
                InflateTables.wi(literals);
                distances = new HuffmanEntry[distanceCount];
                for (int i = 0; i < distanceCount; i++)
                {
                    distances[i].wy = lengths[i + literalCount];
                }
                InflateTables.wi(distances);
            }

            /// <summary>
            /// Symbols 0–15 are lengths, and 16 repeats the previous length 3–6 times. Symbols 17
            /// and 18 stand for runs of 3–10 and 11–138 zeros, which only advance i because the
            /// array already starts zeroed. Every run is checked to end within count.
            /// </summary>
            private static int[] ReadCodeLengths(BitReader bits, HuffmanNode tree, int count)
            {
                int[] lengths = new int[count];
                for (int i = 0; i < count; i++)
                {
                    int symbol = DecodeSymbol(bits, tree);
                    if (symbol < 16)
                    {
                        lengths[i] = symbol;
                    }
                    else if (symbol == 16)
                    {
                        int repeat = bits.ReadBits(2) + 3;
                        // A 16 needs a previous length to copy, so it cannot come first.
                        if (i == 0 || i + repeat > count)
                        {
                            throw new InvalidDataException("Invalid code length repeat.");
                        }
                        for (int j = 0; j < repeat; j++)
                        {
                            lengths[i + j] = lengths[i - 1];
                        }
                        // Advances one less than repeat because the for loop adds the last step.
                        i += repeat - 1;
                    }
                    else if (symbol == 17)
                    {
                        int repeat = bits.ReadBits(3) + 3;
                        if (i + repeat > count)
                        {
                            throw new InvalidDataException("Invalid code length repeat.");
                        }
                        i += repeat - 1;
                    }
                    else if (symbol == 18)
                    {
                        int repeat = bits.ReadBits(7) + 11;
                        if (i + repeat > count)
                        {
                            throw new InvalidDataException("Invalid code length repeat.");
                        }
                        i += repeat - 1;
                    }
                }
                return lengths;
            }
        }

        /// <summary>
        /// Reads bits least-significant first from a byte stream. Position counts bits consumed,
        /// including bits dropped by AlignToByte and the bytes read by ReadBytes.
        /// </summary>
        private sealed class BitReader
        {
            private uint bitBuffer;
            private int bitOffset;
            private int bitCount;
            private Stream stream;
            internal long Position;

            internal BitReader(Stream input)
            {
                stream = input;
            }
            
            /// <summary>
            /// Loads whole bytes above the bitCount valid bits until count bits lie past bitOffset,
            /// then masks them out. Example: with 3 bits buffered at offset 0, reading 5 loads one
            /// byte (bitCount 11), returns bits 0–4 and leaves offset 5. A following 4-bit read
            /// returns bits 5–8, and offset 9 then shifts the buffer down by 9, leaving 2 bits at
            /// offset 0.
            /// </summary>
            internal int ReadBits(int count)
            {
                Position += count;
                int needed = count - (bitCount - bitOffset);
                while (needed > 0)
                {
                    // At end of input ReadByte returns -1, and the checked conversion then throws
                    // OverflowException.
                    bitBuffer |= checked((uint)stream.ReadByte()) << bitCount;
                    bitCount += 8;
                    needed -= 8;
                }
                int result = (int)(bitBuffer >> bitOffset) & ((1 << count) - 1);
                bitOffset += count;
                // When every loaded bit is consumed the buffer is cleared, so nothing buffered is
                // left behind for ReadBytes to miss.
                if (bitCount == bitOffset)
                {
                    bitCount = bitOffset = 0;
                    bitBuffer = 0;
                    return result;
                }
                if (bitOffset >= 8)
                {
                    bitBuffer >>= bitOffset;
                    bitCount -= bitOffset;
                    bitOffset = 0;
                }
                return result;
            }
            
            /// <summary>
            /// Discards the rest of the partly used byte; each ReadBits call leaves fewer than 8
            /// unread bits, so this never skips a whole byte.
            /// </summary>
            internal void AlignToByte()
            {
                if (bitCount != bitOffset)
                {
                    Position += bitCount - bitOffset;
                }
                bitCount = bitOffset = 0;
                bitBuffer = 0;
            }
            
            /// <summary>
            /// Reads straight from the stream and bypasses bitBuffer, so it relies on the buffer
            /// being empty. Throws EndOfStreamException if the input ends early.
            /// </summary>
            internal void ReadBytes(byte[] buffer, int offset, int count)
            {
                int total = 0;
                while (total < count)
                {
                    int read = stream.Read(buffer, offset + total, count - total);
                    if (read <= 0)
                    {
                        throw new EndOfStreamException();
                    }
                    total += read;
                }
                Position += total << 3;
            }
        }

        /// <summary>
        /// Circular buffer of the most recent Size bytes; writePosition is the next slot to fill
        /// and the point CopyFromHistory measures distances back from.
        /// </summary>
        private sealed class SlidingWindow
        {
            private byte[] buffer;
            private int writePosition;
            internal int Size;
            internal long TotalWritten;

            internal SlidingWindow(int size)
            {
                Size = size;
                buffer = new byte[size];
            }
            
            internal void WriteByte(byte value)
            {
                buffer[writePosition++] = value;
                if (writePosition >= Size)
                {
                    writePosition = 0;
                }
                TotalWritten++;
            }

            /// <summary>
            /// When count is at least Size, only the last Size bytes are kept, starting at slot 0.
            /// Otherwise a write that passes the end is split: with Size 10, writePosition 8 and
            /// count 5, 2 bytes go to slots 8–9 and 3 to slots 0–2, leaving writePosition at 3.
            /// </summary>
            internal void Write(byte[] data, int offset, int count)
            {
                TotalWritten += count;
                if (count >= Size)
                {
                    Array.Copy(data, offset + count - Size, buffer, 0, Size);
                    writePosition = 0;
                    return;
                }
                if (writePosition + count > Size)
                {
                    int first = Size - writePosition;
                    int rest = writePosition + count - Size;
                    Array.Copy(data, offset, buffer, writePosition, first);
                    Array.Copy(data, offset + first, buffer, 0, rest);
                    writePosition = rest;
                    return;
                }
                Array.Copy(data, offset, buffer, writePosition, count);
                writePosition += count;
                if (writePosition == Size)
                {
                    writePosition = 0;
                }
            }
            
            /// <summary>
            /// Copies length bytes starting distance bytes behind writePosition, wrapping to the
            /// end when that start falls before slot 0. Example: with Size 10, writePosition 3,
            /// distance 5 and length 4, tail is 2, so slots 8–9 and then 0–1 are copied. CopyMatch
            /// keeps length at most distance, so the copy never runs past writePosition.
            /// </summary>
            internal byte[] CopyFromHistory(int distance, int length)
            {
                byte[] result = new byte[length];
                if (writePosition < distance)
                {
                    int tail = distance - writePosition;
                    if (tail >= length)
                    {
                        Array.Copy(buffer, Size - tail, result, 0, length);
                        return result;
                    }
                    Array.Copy(buffer, Size - tail, result, 0, tail);
                    Array.Copy(buffer, 0, result, tail, length - tail);
                    return result;
                }
                Array.Copy(buffer, writePosition - distance, result, 0, length);
                return result;
            }
        }
    }
}
