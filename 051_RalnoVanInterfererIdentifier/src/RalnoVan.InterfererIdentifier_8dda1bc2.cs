/*
 * Decompresses a deflate-like bit stream from one stream into another. CopyDecompressed drives a
 * DeflateDecoder, whose Read pulls block headers and symbols through a BitReader and records every
 * produced byte in an OutputWindow, so later back-references can copy from it. The decoder keeps
 * its place between Read calls (current block, bytes left in a stored block, a partly copied
 * match), so output can be taken in any buffer size. All reads must go through one decoder in
 * order, since BitReader holds bits already taken from the input stream.
 */
using System;
using System.IO;

internal sealed class Inflater
{
    /// <summary>
    /// Reads the decoder to its end into a fixed buffer, writing each filled part to output; it
    /// returns once Read gives 0, which happens only after the final block is finished.
    /// </summary>
    public static void CopyDecompressed(Stream input, Stream output)
    {
        byte[] buffer = new byte[81920];
        Inflater.DeflateDecoder decoder = new Inflater.DeflateDecoder(input);
        int read;
        while ((read = decoder.Read(buffer, 0, buffer.Length)) > 0)
        {
            output.Write(buffer, 0, read);
        }
    }

    public sealed class DeflateDecoder
    {
        /// <summary>
        /// Block type codes as read from the 4-bit field in ReadBlockHeader; any other value is
        /// accepted there but selects none of the three branches.
        /// </summary>
        private const int StoredBlock = 11;
        private const int FixedBlock = 9;
        private const int DynamicBlock = 3;
        private const int EndOfBlockSymbol = 256;
        private const int LastLengthSymbol = 285;

        private Inflater.BitReader reader;
        private aa tables;
        private bool isFinalBlock;
        private int storedRemaining;
        private long blockStartPosition;
        private long blockEndPosition;
        private bool endOfStream;
        private int pendingLength;
        private bool blockDone;
        private Inflater.OutputWindow window = new Inflater.OutputWindow(32769);
        /// <summary>
        /// -1 means no block is active, so the next Read must parse a header first.
        /// </summary>
        private int blockType = -1;
        /// <summary>
        /// copyDistance and pendingLength together hold a back-reference that did not fit in the
        /// caller's buffer; CopyPending resumes it on the next call.
        /// </summary>
        private int copyDistance = -1;

        public DeflateDecoder(Stream input)
        {
            reader = new Inflater.BitReader(input);
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0 || endOfStream)
            {
                return 0;
            }

            int total = 0;
            while (total < count)
            {
                // ReadBlockHeader returns false only once a block flagged final has already been
                // consumed, so endOfStream stays set and every later Read returns 0.
                while (blockType < 0 && !endOfStream)
                {
                    endOfStream = !ReadBlockHeader();
                }
                if (endOfStream)
                {
                    break;
                }

                int read = ReadFromBlock(buffer, offset + total, count - total);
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

        private bool ReadBlockHeader()
        {
            if (isFinalBlock)
            {
                return false;
            }

            // Bit positions are recorded at the header start and after each read; nothing else in
            // this code reads them.
            blockStartPosition = reader.bitPosition;
            isFinalBlock = reader.ReadBits(1) > 0;
            blockType = reader.ReadBits(4);

            if (blockType == StoredBlock)
            {
                // Stored data starts on a byte boundary. Because ReadBits loads input bytes only
                // when needed, fewer than 8 buffered bits are dropped here and the stream sits
                // exactly at the next byte.
                reader.AlignToByte();
                // The 16-bit field is combined with a fixed constant before use as the stored byte
                // count.
                int length = reader.ReadBits(16) ^ 23818;
                storedRemaining = length;
                tables = null;
                // blockDone is set so the symbol-decoding branch of ReadFromBlock is never entered
                // for stored data.
                blockDone = true;
            }
            else if (blockType == FixedBlock)
            {
                storedRemaining = 0;
                tables = u.pl;
                blockDone = false;
            }
            else if (blockType == DynamicBlock)
            {
                CodeEntry[] literalCodes;
                CodeEntry[] distanceCodes;
                // Both code-length arrays are built from the block's own header before the tables
                // used for decoding this block are assembled.
                ReadDynamicTables(reader, out literalCodes, out distanceCodes);
                storedRemaining = 0;
                tables = u.pr(literalCodes, distanceCodes);
                blockDone = false;
            }

            blockEndPosition = reader.bitPosition;
            return true;
        }

        /// <summary>
        /// Returns the number of bytes placed in buffer; 0 tells Read that the current block has no
        /// more output.
        /// </summary>
        private int ReadFromBlock(byte[] buffer, int offset, int count)
        {
            int start = offset;
            if (blockType == StoredBlock)
            {
                if (storedRemaining > 0)
                {
                    int length = Math.Min(count, storedRemaining);
                    // Stored bytes come straight from the stream, bypassing the bit buffer, and
                    // are also written to the window so later blocks can refer back into them.
                    reader.ReadBytes(buffer, offset, length);
                    window.WriteBytes(buffer, offset, length);
                    storedRemaining -= length;
                    count -= length;
                    offset += length;
                }
            }
            else if (!blockDone)
            {
                // A match left over from the previous call is finished first, so the output keeps
                // its order.
                if (pendingLength > 0)
                {
                    CopyPending(buffer, ref offset, ref count);
                }
                if (count > 0)
                {
                    do
                    {
                        int symbol = DecodeSymbol(reader, tables.qh);
                        // The end-of-block symbol stops the loop without output; blockDone stays
                        // true so the next call returns 0 and the header of the next block is
                        // read.
                        blockDone = symbol == EndOfBlockSymbol;
                        if (blockDone)
                        {
                            break;
                        }

                        if (symbol < EndOfBlockSymbol)
                        {
                            buffer[offset++] = (byte)symbol;
                            window.WriteByte((byte)symbol);
                            count -= 1;
                            continue;
                        }

                        // Symbols above LastLengthSymbol produce no output and decoding simply
                        // continues.
                        if (symbol <= LastLengthSymbol)
                        {
                            int length = DecodeLength(reader, symbol);
                            int distance = DecodeDistance(reader, tables.qi);
                            copyDistance = distance;
                            pendingLength = length;
                            // If the caller's buffer fills mid-match, pendingLength keeps the
                            // remaining count for the next call.
                            CopyPending(buffer, ref offset, ref count);
                        }
                    } while (count > 0);
                }
            }

            blockEndPosition = reader.bitPosition;
            return offset - start;
        }

        /// <summary>
        /// Copies min(pendingLength, count) bytes starting copyDistance back in the window. When
        /// the distance is shorter than the length the source overlaps the output, so a chunk of
        /// distance bytes is repeated: distance 3, length 7 copies 3, then 3, then 1 byte, which
        /// gives the pattern repeating every 3 bytes.
        /// </summary>
        private void CopyPending(byte[] buffer, ref int offset, ref int count)
        {
            int length = Math.Min(pendingLength, count);
            byte[] chunk = window.ReadBack(copyDistance, Math.Min(length, copyDistance));
            count = count - length;
            pendingLength -= length;

            while (length > chunk.Length)
            {
                Array.Copy(chunk, 0, buffer, offset, chunk.Length);
                offset = offset + chunk.Length;
                length -= chunk.Length;
                // Each repeat is also written to the window so the window stays equal to the
                // output produced so far.
                window.WriteBytes(chunk, 0, chunk.Length);
            }

            Array.Copy(chunk, 0, buffer, offset, length);
            offset = offset + length;
            window.WriteBytes(chunk, 0, length);
        }

        /// <summary>
        /// Discards up to count decoded bytes; returns true when all were skipped and false if the
        /// data ended first.
        /// </summary>
        public bool SkipBytes(int count)
        {
            byte[] scratch = new byte[1024];
            int read;
            while (count > 0 && (read = this.Read(scratch, 0, Math.Min(1024, count))) > 0)
            {
                count -= read;
            }
            return count <= 0;
        }

        /// <summary>
        /// Decodes and discards everything left, leaving the reader just after the final block.
        /// </summary>
        public void DrainOutput()
        {
            byte[] scratch = new byte[1024];
            do
            {
            } while (this.Read(scratch, 0, 1024) > 0);
        }

        /// <summary>
        /// Walks from the given node one input bit at a time, taking qg on a 1 bit and qf on a 0
        /// bit, until qd is true, then returns that node's qe.
        /// </summary>
        private static int DecodeSymbol(Inflater.BitReader reader, z node)
        {
            while (node != null && !node.qd)
            {
                node = reader.ReadBits(1) > 0 ? node.qg : node.qf;
            }
            return node.qe;
        }

        /// <summary>
        /// The length is the base value from u.pr for this symbol plus that many extra bits read as
        /// an unsigned number.
        /// </summary>
        private static int DecodeLength(Inflater.BitReader reader, int symbol)
        {
            int baseValue, extraBits;
            u.pr(symbol, out baseValue, out extraBits);
            if (extraBits > 0)
            {
                return baseValue + reader.ReadBits(extraBits);
            }
            return baseValue;
        }

        /// <summary>
        /// Distances follow the same pattern: a code from the distance tree indexes u.pp for the
        /// base and u.pq for the number of extra bits.
        /// </summary>
        private static int DecodeDistance(Inflater.BitReader reader, z tree)
        {
            int code = DecodeSymbol(reader, tree);
            int baseValue = u.pp[code];
            int extraBits = u.pq[code];
            if (extraBits <= 0)
            {
                return baseValue;
            }
            int extra = reader.ReadBits(extraBits);
            return baseValue + extra;
        }

        private void ReadDynamicTables(Inflater.BitReader reader, out CodeEntry[] literalCodes, out CodeEntry[] distanceCodes)
        {
            // Header counts: 257 to 288 literal/length codes, 1 to 32 distance codes and 4 to 19
            // code-length codes.
            int literalCount = reader.ReadBits(5) + 257;
            int distanceCount = reader.ReadBits(5) + 1;
            int codeLengthCount = reader.ReadBits(4) + 4;
            int[] order = u.pm;
            int[] codeLengths = new int[19];

            for (int i = 0; i < codeLengthCount; i++)
            {
                // Code-length code lengths arrive in the order given by u.pm; entries not sent
                // stay 0.
                codeLengths[order[i]] = reader.ReadBits(3);
            }

            z codeLengthTree = u.amh(u.pr(codeLengths));
            // Literal and distance lengths are read as one run, so a repeat code may span both
            // tables before the array is split.
            int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);

            literalCodes = new CodeEntry[literalCount];
            for (int i = 0; i < literalCount; i++)
            {
                // Only Value is filled, with each symbol's code length, before the array is passed
                // to u.pr.
                literalCodes[i].Value = lengths[i];
            }
            u.pr(literalCodes);

            distanceCodes = new CodeEntry[distanceCount];
            for (int i = 0; i < distanceCount; i++)
            {
                distanceCodes[i].Value = lengths[i + literalCount];
            }
            u.pr(distanceCodes);
        }

        private static int[] ReadCodeLengths(Inflater.BitReader reader, z tree, int total)
        {
            int[] lengths = new int[total];
            for (int i = 0; i < total; i++)
            {
                int symbol = DecodeSymbol(reader, tree);
                if (symbol < 16)
                {
                    lengths[i] = symbol;
                }
                else if (symbol == 16)
                {
                    // Code 16 repeats the previous length 3 to 6 times; the i adjustment accounts
                    // for the loop's own increment.
                    int repeat = reader.ReadBits(2) + 3;
                    for (int j = 0; j < repeat; j++)
                    {
                        lengths[i + j] = lengths[i - 1];
                    }
                    i += repeat - 1;
                }
                else if (symbol == 17)
                {
                    // Codes 17 (3 to 10) and 18 (11 to 138) skip entries, which stay 0 because new
                    // int arrays start zeroed.
                    int zeros = reader.ReadBits(3) + 3;
                    i += zeros - 1;
                }
                else if (symbol == 18)
                {
                    int zeros = reader.ReadBits(7) + 11;
                    i += zeros - 1;
                }
            }
            return lengths;
        }
    }

    private sealed class BitReader
    {
        private uint bitBuffer;
        private int bitsConsumed;
        private int bitsAvailable;
        private Stream stream;
        internal long bitPosition;

        internal BitReader(Stream input)
        {
            stream = input;
        }

        /// <summary>
        /// Returns count bits least significant first. Example: 8 bits loaded, 5 used, ReadBits(4)
        /// loads one more byte above bit 8, returns bits 5 to 8, then shifts out 9 used bits
        /// leaving 7 available and 0 consumed.
        /// </summary>
        internal int ReadBits(int count)
        {
            bitPosition += count;
            for (int needed = count - (bitsAvailable - bitsConsumed); needed > 0; needed -= 8)
            {
                // At end of input ReadByte gives -1, and the checked cast then throws
                // OverflowException.
                bitBuffer |= checked((uint)stream.ReadByte()) << bitsAvailable;
                bitsAvailable += 8;
            }

            int result = (int)(bitBuffer >> bitsConsumed) & ((1 << count) - 1);
            bitsConsumed += count;

            if (bitsAvailable == bitsConsumed)
            {
                bitsAvailable = bitsConsumed = 0;
                bitBuffer = 0u;
                return result;
            }
            // Dropping used bits once a whole byte is consumed keeps the live bits within the
            // 32-bit buffer.
            if (bitsConsumed >= 8)
            {
                bitBuffer >>= bitsConsumed;
                bitsAvailable -= bitsConsumed;
                bitsConsumed = 0;
            }
            return result;
        }

        internal void AlignToByte()
        {
            if (bitsAvailable != bitsConsumed)
            {
                // Skipped padding bits still count toward bitPosition.
                bitPosition += bitsAvailable - bitsConsumed;
            }
            bitsAvailable = bitsConsumed = 0;
            bitBuffer = 0u;
        }

        internal void ReadBytes(byte[] buffer, int offset, int count)
        {
            int total = 0;
            int read;
            while (total < count && (read = stream.Read(buffer, offset + total, count - total)) > 0)
            {
                total += read;
            }
            // A stored block that claims more bytes than the stream holds raises
            // EndOfStreamException.
            if (total < count)
            {
                throw new EndOfStreamException();
            }
            bitPosition += total << 3;
        }
    }

    /// <summary>
    /// Ring buffer holding the most recent windowSize output bytes; position is the next write
    /// index and also the end of the newest data.
    /// </summary>
    private sealed class OutputWindow
    {
        private byte[] buffer;
        private int position;
        internal int windowSize;
        internal long bytesWritten;

        internal OutputWindow(int size)
        {
            windowSize = size;
            buffer = new byte[size];
        }

        internal void WriteByte(byte value)
        {
            buffer[position++] = value;
            if (position >= windowSize)
            {
                position = 0;
            }
            bytesWritten++;
        }

        internal void WriteBytes(byte[] data, int offset, int count)
        {
            bytesWritten += count;

            // Only the last windowSize bytes of a long write are kept, placed at index 0 so that
            // position 0 again marks the oldest byte.
            if (count >= windowSize)
            {
                Array.Copy(data, offset + count - windowSize, buffer, 0, windowSize);
                position = 0;
                return;
            }

            // Writes crossing the end are split. Example: windowSize 10, position 8, count 5 puts
            // 2 bytes at 8 and 9 and 3 at 0 to 2, leaving position 3.
            if (position + count > windowSize)
            {
                int first = windowSize - position;
                int rest = position + count - windowSize;
                Array.Copy(data, offset, buffer, position, first);
                Array.Copy(data, offset + first, buffer, 0, rest);
                position = rest;
                return;
            }

            Array.Copy(data, offset, buffer, position, count);
            position += count;
            if (position == windowSize)
            {
                position = 0;
            }
        }

        /// <summary>
        /// Returns length bytes starting distance bytes before position, wrapping to the buffer end
        /// when needed. Example: windowSize 10, position 2, distance 5, length 4 copies 3 bytes
        /// from index 7 and 1 from index 0.
        /// </summary>
        internal byte[] ReadBack(int distance, int length)
        {
            byte[] result = new byte[length];
            if (position >= distance)
            {
                Array.Copy(buffer, position - distance, result, 0, length);
                return result;
            }

            int wrapped = distance - position;
            if (wrapped >= length)
            {
                Array.Copy(buffer, windowSize - wrapped, result, 0, length);
                return result;
            }

            Array.Copy(buffer, windowSize - wrapped, result, 0, wrapped);
            Array.Copy(buffer, 0, result, wrapped, length - wrapped);
            return result;
        }
    }
}

/// <summary>
/// ReadDynamicTables fills Value with each symbol's code length; Length is not set anywhere in this
/// code.
/// </summary>
internal struct CodeEntry
{
    public int Length;
    public int Value;
}
