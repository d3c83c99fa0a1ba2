/*
 * Inflates a Huffman-coded, LZ77-style compressed stream into plain bytes. Decompress pulls
 * 4096-byte pieces from an InflaterStream, which reads block headers and bodies through a
 * BitInputBuffer that serves bits least-significant first. Every emitted byte is also written into
 * an OutputWindow so later back-references can copy from recent output. Read must be called
 * repeatedly: one call may stop inside a block or even inside a match, and InflaterStream's fields
 * carry that progress into the next call. A stored block bypasses the bit reader and copies raw
 * bytes after aligning to a byte boundary.
 */
using System;
using System.IO;

namespace App.Loading
{
    internal sealed class Decompressor
    {
        /// <summary>
        /// Copies until Read returns 0, which happens once the last block is done; the output
        /// stream is written to but not flushed or closed here.
        /// </summary>
        public static void Decompress(Stream input, Stream output)
        {
            var buffer = new byte[4096];
            var inflater = new InflaterStream(input);
            int read;
            while ((read = inflater.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, read);
            }
        }

        /// <summary>
        /// Works as a state machine over blocks: blockType below 0 means a header must be read
        /// next, and all progress through the open block lives in the fields below.
        /// </summary>
        public sealed class InflaterStream
        {
            private readonly BitInputBuffer input;
            /// <summary>
            /// Circular history of emitted bytes that match copies read from.
            /// </summary>
            private readonly OutputWindow window = new OutputWindow(32769);
            /// <summary>
            /// Decoding trees of the open Huffman block; null during a stored block.
            /// </summary>
            private CodeTables codeTables;
            /// <summary>
            /// -1 means no block is open; 2, 3 and 4 are the block kinds ReadBlockHeader sets up.
            /// </summary>
            private int blockType = -1;
            /// <summary>
            /// Distance of the last match, kept so a match cut short by a full buffer resumes at
            /// the same distance.
            /// </summary>
            private int distance = -1;
            /// <summary>
            /// Taken from the header's first bit; once a block with it set is exhausted, the next
            /// header read reports the end of the stream.
            /// </summary>
            private bool lastBlock;
            /// <summary>
            /// Raw bytes still to copy from the current stored block.
            /// </summary>
            private int storedRemaining;
            private long blockStart;
            private long position;
            private bool finished;
            /// <summary>
            /// Match bytes still owed after the caller's buffer filled mid-copy.
            /// </summary>
            private int pendingLength;
            /// <summary>
            /// True once a Huffman block has decoded its end symbol 256; stored blocks set it up
            /// front and rely on storedRemaining instead.
            /// </summary>
            private bool blockEnded;

            public InflaterStream(Stream input)
            {
                this.input = new BitInputBuffer(input);
            }

            public int Read(byte[] buffer, int offset, int count)
            {
                if (count == 0 || finished)
                {
                    return 0;
                }

                var total = 0;
                // Keeps moving through blocks until the request is filled or the last block is
                // done, so one call can span several blocks.
                while (total < count)
                {
                    // A false return from ReadBlockHeader, which comes only after the last block,
                    // marks the whole stream finished.
                    while (blockType < 0 && !finished)
                    {
                        finished = !ReadBlockHeader();
                    }

                    if (finished)
                    {
                        // A partial total is returned when the stream ends before count bytes were
                        // produced.
                        break;
                    }

                    var read = ReadBlock(buffer, offset + total, count - total);
                    // A zero return means the open block has nothing left, so blockType is reset
                    // and the next pass reads a new header.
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
            /// Reads a 1-bit last-block flag and a 3-bit block kind, then sets up state for that
            /// kind; returns false without reading anything once the previous block was the last.
            /// </summary>
            private bool ReadBlockHeader()
            {
                if (lastBlock)
                {
                    return false;
                }

                blockStart = input.BitPosition;
                lastBlock = input.ReadBits(1) > 0;
                blockType = input.ReadBits(3);

                if (blockType == 4)
                {
                    // Drops the rest of the partly read byte; the 16 bits that follow are then two
                    // whole bytes, and consuming them empties the bit buffer, so ReadBytes can
                    // take the payload straight from the stream.
                    input.AlignToByte();
                    // The 16-bit field is XORed with a constant to give the byte count, which
                    // stays in the range 0 to 65535.
                    storedRemaining = input.ReadBits(16) ^ 4247;
                    codeTables = null;
                    // Stored blocks never decode symbols, so blockEnded is set to keep ReadBlock
                    // out of the Huffman path.
                    blockEnded = true;
                }
                else if (blockType == 2)
                {
                    storedRemaining = 0;
                    // Kind 2 reuses one shared table set; kind 3 builds its tables from code
                    // lengths read from its own header.
                    codeTables = DeflateConstants.kq;
                    blockEnded = false;
                }
                else if (blockType == 3)
                {
                    Span[] literalLengthCodes;
                    Span[] distanceLengthCodes;
                    ReadDynamicCodes(input, out literalLengthCodes, out distanceLengthCodes);
                    storedRemaining = 0;
                    codeTables = DeflateConstants.ky(literalLengthCodes, distanceLengthCodes);
                    blockEnded = false;
                }

                position = input.BitPosition;
                return true;
            }

            /// <summary>
            /// Writes up to count bytes from the open block into buffer and returns how many it
            /// wrote; 0 means the block is exhausted.
            /// </summary>
            private int ReadBlock(byte[] buffer, int offset, int count)
            {
                var start = offset;
                if (blockType == 4)
                {
                    // With nothing remaining the method returns 0, which tells Read to move on to
                    // the next header.
                    if (storedRemaining > 0)
                    {
                        var length = Math.Min(count, storedRemaining);
                        input.ReadBytes(buffer, offset, length);
                        // Stored bytes also enter the window so later matches can reference them.
                        window.Write(buffer, offset, length);
                        storedRemaining -= length;
                        count -= length;
                        offset += length;
                    }
                }
                else if (!blockEnded)
                {
                    // Finishes a match left over from the previous call first; the window has
                    // advanced by exactly the bytes already emitted, so copying again at the same
                    // distance continues the same sequence.
                    if (pendingLength > 0)
                    {
                        CopyMatch(buffer, ref offset, ref count);
                    }

                    while (count > 0)
                    {
                        var symbol = DecodeSymbol(input, codeTables.literalTree);
                        blockEnded = symbol == 256;
                        if (blockEnded)
                        {
                            break;
                        }

                        // Literals 0-255 are emitted as-is; symbols 257-285 start a match whose
                        // extra length bits and distance code follow in the bit stream.
                        if (symbol < 256)
                        {
                            buffer[offset++] = (byte) symbol;
                            window.WriteByte((byte) symbol);
                            count--;
                        }
                        else if (symbol <= 285)
                        {
                            var length = DecodeLength(input, symbol);
                            distance = DecodeDistance(input, codeTables.distanceTree);
                            pendingLength = length;
                            // May stop early when count reaches 0, leaving the rest in
                            // pendingLength for the next call.
                            CopyMatch(buffer, ref offset, ref count);
                        }
                    }
                }

                position = input.BitPosition;
                return offset - start;
            }

            /// <summary>
            /// Emits min(pendingLength, count) bytes of the current match. Only the last distance
            /// bytes are fetched, and a longer match repeats that chunk, which reproduces
            /// overlapping copies: with distance 2, 5 bytes owed and output ending in AB, the
            /// result is ABABA. Each piece is written back to the window as it is emitted.
            /// </summary>
            private void CopyMatch(byte[] buffer, ref int offset, ref int count)
            {
                var remaining = Math.Min(pendingLength, count);
                // Capping the length at distance keeps CopyRecent from reading past the newest
                // byte.
                var chunk = window.CopyRecent(distance, Math.Min(remaining, distance));
                count -= remaining;
                pendingLength -= remaining;

                while (remaining > chunk.Length)
                {
                    Array.Copy(chunk, 0, buffer, offset, chunk.Length);
                    offset += chunk.Length;
                    remaining -= chunk.Length;
                    window.Write(chunk, 0, chunk.Length);
                }

                Array.Copy(chunk, 0, buffer, offset, remaining);
                offset += remaining;
                window.Write(chunk, 0, remaining);
            }

            /// <summary>
            /// Decodes and discards count bytes in 1024-byte pieces; returns true only if all of
            /// them were there before the stream ended.
            /// </summary>
            public bool Skip(int count)
            {
                var array = new byte[1024];
                int num;
                while (count > 0 && (num = Read(array, 0, Math.Min(1024, count))) > 0)
                {
                    var num2 = count - num;
                    count = num2;
                }

                return count <= 0;
            }

            /// <summary>
            /// Decodes and discards everything left, leaving the stream finished.
            /// </summary>
            public void Flush()
            {
                var array = new byte[1024];
                while (Read(array, 0, 1024) > 0)
                {
                }
            }

            /// <summary>
            /// Walks from the root one bit per level, 1 to the right child and 0 to the left, until
            /// a leaf gives the symbol.
            /// </summary>
            private static int DecodeSymbol(BitInputBuffer input, HuffmanNode tree)
            {
                while (tree != null && !tree.isLeaf)
                {
                    tree = input.ReadBits(1) > 0 ? tree.right : tree.left;
                }

                return tree.symbol;
            }

            /// <summary>
            /// The length is the base for this symbol plus extraBits further bits read as an
            /// unsigned number; with no extra bits the base stands alone.
            /// </summary>
            private static int DecodeLength(BitInputBuffer input, int code)
            {
                int baseLength;
                int extraBits;
                DeflateConstants.ky(code, out baseLength, out extraBits);
                if (extraBits > 0)
                {
                    return baseLength + input.ReadBits(extraBits);
                }

                return baseLength;
            }

            /// <summary>
            /// Decodes a distance symbol, then uses it to index DeflateConstants.ku for the base
            /// and DeflateConstants.kv for the count of extra bits added to it.
            /// </summary>
            private static int DecodeDistance(BitInputBuffer input, HuffmanNode distTree)
            {
                var code = DecodeSymbol(input, distTree);
                var baseDistance = DeflateConstants.ku[code];
                var extraBits = DeflateConstants.kv[code];
                if (extraBits <= 0)
                {
                    return baseDistance;
                }

                return baseDistance + input.ReadBits(extraBits);
            }

            /// <summary>
            /// Reads the header of a kind-3 block: three counts, then 3-bit lengths for the
            /// code-length alphabet, then one run of literal and distance code lengths that is
            /// split into two Span arrays.
            /// </summary>
            private void ReadDynamicCodes(BitInputBuffer input, out Span[] literalLengthCodes, out Span[] distanceLengthCodes)
            {
                // Five bits give 257 to 288 literal codes (29 gives 286); the distance count runs
                // 1 to 32 and the code-length count 4 to 19.
                var literalCount = input.ReadBits(5) + 257;
                var distanceCount = input.ReadBits(5) + 1;
                var codeLengthCount = input.ReadBits(4) + 4;
                var order = DeflateConstants.kr;
                // Nineteen slots filled in the order listed by DeflateConstants.kr; slots not read
                // stay 0.
                var codeLengths = new int[19];
                for (var i = 0; i < codeLengthCount; i++)
                {
                    codeLengths[order[i]] = input.ReadBits(3);
                }

                var codeLengthTree = DeflateConstants.pf(DeflateConstants.ky(codeLengths));
                // Literal and distance lengths are decoded as one sequence, so a repeat code can
                // run across the boundary between them.
                var lengths = ReadCodeLengths(input, codeLengthTree, literalCount + distanceCount);

                literalLengthCodes = new Span[literalCount];
                for (var i = 0; i < literalCount; i++)
                {
                    // Each code length goes into the End field of its Span.
                    literalLengthCodes[i].End = lengths[i];
                }

                DeflateConstants.ky(literalLengthCodes);

                distanceLengthCodes = new Span[distanceCount];
                for (var i = 0; i < distanceCount; i++)
                {
                    distanceLengthCodes[i].End = lengths[i + literalCount];
                }

                DeflateConstants.ky(distanceLengthCodes);
            }

            /// <summary>
            /// Symbols below 16 are lengths taken as-is; 16 repeats the previous length 3-6 times,
            /// 17 skips 3-10 entries and 18 skips 11-138, leaving the skipped entries at the
            /// array's default 0. For example, 18 followed by seven 0 bits leaves 11 zeros.
            /// </summary>
            private static int[] ReadCodeLengths(BitInputBuffer input, HuffmanNode litTree, int outLength)
            {
                var array = new int[outLength];
                var index = 0;
                while (index < outLength)
                {
                    var symbol = DecodeSymbol(input, litTree);
                    if (symbol < 16)
                    {
                        array[index] = symbol;
                    }
                    else if (symbol == 16)
                    {
                        var repeat = input.ReadBits(2) + 3;
                        for (var i = 0; i < repeat; i++)
                        {
                            array[index + i] = array[index - 1];
                        }

                        // The repeat - 1 here plus the index++ below move past every repeated
                        // entry.
                        index += repeat - 1;
                    }
                    else if (symbol == 17)
                    {
                        var repeat = input.ReadBits(3) + 3;
                        index += repeat - 1;
                    }
                    else if (symbol == 18)
                    {
                        var repeat = input.ReadBits(7) + 11;
                        index += repeat - 1;
                    }

                    index++;
                }

                return array;
            }
        }

        /// <summary>
        /// Serves bits least-significant first from the stream, fetching whole bytes only when the
        /// buffered bits run short.
        /// </summary>
        private sealed class BitInputBuffer
        {
            /// <summary>
            /// Fetched bytes packed low to high; bits below bitOffset are already consumed and
            /// bitCount marks the end of the valid bits.
            /// </summary>
            private uint bitBuffer;
            private int bitOffset;
            private int bitCount;
            private readonly Stream stream;
            /// <summary>
            /// Total bits consumed, including bits skipped by AlignToByte and raw bytes taken by
            /// ReadBytes.
            /// </summary>
            internal long BitPosition;

            internal BitInputBuffer(Stream input)
            {
                stream = input;
            }

            /// <summary>
            /// Example: bitOffset 3, bitCount 8, count 7 gives needed 2, so one byte is fetched and
            /// bitCount becomes 16; the result is bits 3-9, bitOffset becomes 10, then the buffer
            /// shifts right by 10, leaving 6 bits at offset 0.
            /// </summary>
            internal int ReadBits(int count)
            {
                BitPosition += count;
                var needed = count - (bitCount - bitOffset);
                while (needed > 0)
                {
                    // At end of input ReadByte returns -1, and the checked cast turns that into an
                    // OverflowException.
                    bitBuffer |= checked((uint) stream.ReadByte()) << bitCount;
                    bitCount += 8;
                    needed -= 8;
                }

                var result = (int) (bitBuffer >> bitOffset) & (1 << count) - 1;
                bitOffset += count;
                // Once every buffered bit is used, the buffer is cleared and the stream sits
                // exactly on a byte boundary.
                if (bitCount == bitOffset)
                {
                    bitCount = 0;
                    bitOffset = 0;
                    bitBuffer = 0u;
                    return result;
                }

                // Dropping consumed bits keeps bitOffset under 8, so the uint has room for the
                // next fetched bytes.
                if (bitOffset >= 8)
                {
                    bitBuffer >>= bitOffset;
                    bitCount -= bitOffset;
                    bitOffset = 0;
                }

                return result;
            }

            /// <summary>
            /// Discards the unread bits of the partly used byte, counting them in BitPosition, so
            /// the next read starts at the stream's next byte.
            /// </summary>
            internal void AlignToByte()
            {
                if (bitCount != bitOffset)
                {
                    BitPosition += bitCount - bitOffset;
                }

                bitCount = 0;
                bitOffset = 0;
                bitBuffer = 0u;
            }

            /// <summary>
            /// Reads exactly length raw bytes straight from the stream, bypassing the bit buffer,
            /// so the buffer must already be empty; throws EndOfStreamException if the stream ends
            /// first.
            /// </summary>
            internal void ReadBytes(byte[] buffer, int offset, int length)
            {
                while (length > 0)
                {
                    var num = stream.Read(buffer, offset, length);
                    if (num <= 0)
                    {
                        throw new EndOfStreamException();
                    }
                    BitPosition += num << 3;
                    offset += num;
                    length -= num;
                }
            }
        }

        /// <summary>
        /// Ring buffer of the last Capacity bytes written; position is where the next byte goes and
        /// TotalWritten counts every byte ever written.
        /// </summary>
        private sealed class OutputWindow
        {
            private byte[] data;
            private int position;
            internal int Capacity;
            internal long TotalWritten;

            internal OutputWindow(int capacity)
            {
                Capacity = capacity;
                data = new byte[capacity];
            }

            internal void WriteByte(byte value)
            {
                data[position++] = value;
                if (position >= Capacity)
                {
                    position = 0;
                }

                TotalWritten++;
            }

            internal void Write(byte[] buffer, int offset, int length)
            {
                TotalWritten += length;
                // A write at least as long as the ring keeps only its final Capacity bytes, oldest
                // at index 0, so resetting position to 0 keeps the ring order.
                if (length >= Capacity)
                {
                    Array.Copy(buffer, offset + length - Capacity, data, 0, Capacity);
                    position = 0;
                    return;
                }

                // A wrapping write is split in two: with capacity 10, position 8 and length 5, 2
                // bytes land at 8-9, 3 at 0-2, and position becomes 3.
                if (position + length > Capacity)
                {
                    var first = Capacity - position;
                    var rest = position + length - Capacity;
                    Array.Copy(buffer, offset, data, position, first);
                    Array.Copy(buffer, offset + first, data, 0, rest);
                    position = rest;
                    return;
                }

                Array.Copy(buffer, offset, data, position, length);
                position += length;
                if (position == Capacity)
                {
                    position = 0;
                }
            }

            /// <summary>
            /// Returns length bytes starting offset bytes before position; the only caller keeps
            /// length at most offset. Example: capacity 10, position 2, offset 5, length 4 gives
            /// back 3, so data[7..9] are copied, then data[0].
            /// </summary>
            internal byte[] CopyRecent(int offset, int length)
            {
                var array = new byte[length];
                if (position >= offset)
                {
                    Array.Copy(data, position - offset, array, 0, length);
                    return array;
                }

                var back = offset - position;
                if (back >= length)
                {
                    Array.Copy(data, Capacity - back, array, 0, length);
                    return array;
                }

                Array.Copy(data, Capacity - back, array, 0, back);
                Array.Copy(data, 0, array, back, length - back);
                return array;
            }
        }
    }
}
