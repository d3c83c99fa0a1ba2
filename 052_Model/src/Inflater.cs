/*
 * Decompresses a stream of Huffman-coded literals and back-references on demand. CopyStream drains
 * an InflateStream into an output stream, and InflateStream.Read alternates between reading a
 * block header and decoding that block until the last-block flag has been consumed. BitReader
 * hands out bits least-significant first and counts every consumed bit in BitPosition.
 * OutputWindow keeps the newest bytes in a ring so back-references can be resolved. A
 * back-reference longer than the caller's buffer is parked in pendingLength and finished by the
 * next Read, so decoding state persists between calls.
 */
using System;

internal sealed class Inflater
{
  public static void CopyStream(System.IO.Stream input, System.IO.Stream output)
  {
    // The copy loop ends only when Read returns zero, which follows the final block.
    byte[] buffer = new byte[81920];
    Inflater.InflateStream inflateStream = new Inflater.InflateStream(input);
    int read;
    while ((read = inflateStream.Read(buffer, 0, buffer.Length)) > 0)
      output.Write(buffer, 0, read);
  }

  public sealed class InflateStream
  {
    /// <summary>
    /// Every byte handed to the caller is also written here, so later distances can reach up to
    /// 32769 bytes back.
    /// </summary>
    private Inflater.OutputWindow window = new Inflater.OutputWindow(32769);
    /// <summary>
    /// -1 means no block is open, so Read must parse a header before decoding.
    /// </summary>
    private int blockType = -1;
    /// <summary>
    /// Distance of the back-reference that pendingLength still belongs to.
    /// </summary>
    private int distance = -1;
    private Inflater.BitReader bitReader;
    private HuffmanTables tables;
    private bool isLastBlock;
    private int storedRemaining;
    private long blockStartPosition;
    private long position;
    private bool isFinished;
    /// <summary>
    /// Bytes of an unfinished back-reference that are still owed to the caller.
    /// </summary>
    private int pendingLength;
    /// <summary>
    /// Set when symbol 256 is decoded, or at once for raw-byte blocks, whose end is tracked through
    /// storedRemaining instead.
    /// </summary>
    private bool isEndOfBlock;

    public InflateStream(System.IO.Stream input) => this.bitReader = new Inflater.BitReader(input);

    public int Read(byte[] buffer, int offset, int count)
    {
      if (count == 0 || this.isFinished)
        return 0;
      int total = 0;
      while (total < count)
      {
        // A header is read only when no block is open, and ReadBlockHeader returning false after
        // the last block marks the stream finished.
        while (this.blockType < 0 && !this.isFinished)
          this.isFinished = !this.ReadBlockHeader();
        if (this.isFinished)
          break;
        // A block that yields nothing is treated as exhausted and closed, so the next pass reads a
        // new header.
        int read = this.ReadFromBlock(buffer, offset + total, count - total);
        if (read > 0)
          total += read;
        else
          this.blockType = -1;
      }
      return total;
    }

    private bool ReadBlockHeader()
    {
      if (this.isLastBlock)
        return false;
      this.blockStartPosition = this.bitReader.BitPosition;
      // The header is one last-block flag bit followed by a 3-bit type.
      this.isLastBlock = this.bitReader.ReadBits(1) > 0;
      this.blockType = this.bitReader.ReadBits(3);
      if (this.blockType == 6)
      {
        // The raw-byte form drops the leftover bits of the current byte, then takes a 16-bit
        // count, XORed with 7689, of bytes to copy unchanged.
        this.bitReader.AlignToByte();
        this.storedRemaining = this.bitReader.ReadBits(16) ^ 7689;
        this.tables = null;
        // There is no end symbol here; the block closes when storedRemaining reaches zero and
        // ReadFromBlock returns 0.
        this.isEndOfBlock = true;
      }
      else if (this.blockType == 1)
      {
        this.storedRemaining = 0;
        // Type 1 reuses the prebuilt DeflateTables.bg, so no table data follows its header.
        this.tables = DeflateTables.bg;
        this.isEndOfBlock = false;
      }
      else if (this.blockType == 3)
      {
        HuffmanEntry[] literalCodes;
        HuffmanEntry[] distanceCodes;
        // Type 3 carries its own code lengths right after the header.
        this.ReadDynamicTables(this.bitReader, out literalCodes, out distanceCodes);
        this.storedRemaining = 0;
        this.tables = DeflateTables.bm(literalCodes, distanceCodes);
        this.isEndOfBlock = false;
      }
      this.position = this.bitReader.BitPosition;
      return true;
    }

    private int ReadFromBlock(byte[] buffer, int offset, int count)
    {
      int start = offset;
      if (this.blockType == 6)
      {
        // Bytes come straight from the stream and are mirrored into the window, because later
        // blocks may refer back into them.
        if (this.storedRemaining > 0)
        {
          int length = Math.Min(count, this.storedRemaining);
          this.bitReader.ReadBytes(buffer, offset, length);
          this.window.Write(buffer, offset, length);
          this.storedRemaining -= length;
          count -= length;
          offset += length;
        }
      }
      else if (!this.isEndOfBlock)
      {
        // Finish a back-reference left over from the previous call before decoding new symbols.
        if (this.pendingLength > 0)
          this.CopyPending(buffer, ref offset, ref count);
        if (count > 0)
        {
          do
          {
            // 256 ends the block, values below 256 are literal bytes, and 257 to 285 start a
            // length/distance pair; any other value is consumed without output.
            int symbol = DecodeSymbol(this.bitReader, this.tables.cd);
            this.isEndOfBlock = symbol == 256;
            if (this.isEndOfBlock)
              break;
            if (symbol < 256)
            {
              buffer[offset++] = (byte) symbol;
              this.window.WriteByte((byte) symbol);
              --count;
            }
            else if (symbol <= 285)
            {
              int length = DecodeLength(this.bitReader, symbol);
              this.distance = DecodeDistance(this.bitReader, this.tables.ce);
              this.pendingLength = length;
              // When the length exceeds the room left, CopyPending copies what fits and leaves the
              // rest in pendingLength, and the loop stops because count is zero.
              this.CopyPending(buffer, ref offset, ref count);
            }
          }
          while (count > 0);
        }
      }
      this.position = this.bitReader.BitPosition;
      return offset - start;
    }

    private void CopyPending(byte[] buffer, ref int offset, ref int count)
    {
      // When distance is shorter than length, only distance bytes exist in history, so that chunk
      // is repeated. Example: window ends "ab", distance 2, length 5: chunk "ab" is written twice
      // and then one byte, giving "ababa". Each piece is written back into the window so history
      // stays in step with output.
      int length = Math.Min(this.pendingLength, count);
      byte[] chunk = this.window.CopyFromHistory(this.distance, Math.Min(length, this.distance));
      count -= length;
      this.pendingLength -= length;
      while (length > chunk.Length)
      {
        Array.Copy(chunk, 0, buffer, offset, chunk.Length);
        offset += chunk.Length;
        length -= chunk.Length;
        this.window.Write(chunk, 0, chunk.Length);
      }
      Array.Copy(chunk, 0, buffer, offset, length);
      offset += length;
      this.window.Write(chunk, 0, length);
    }

    /// <summary>
    /// Decodes and discards up to count bytes in 1024-byte steps; returns false if the stream ended
    /// first.
    /// </summary>
    public bool SkipBytes(int count)
    {
      byte[] buffer = new byte[1024];
      int read;
      while (count > 0 && (read = this.Read(buffer, 0, Math.Min(1024, count))) > 0)
        count -= read;
      return count <= 0;
    }

    /// <summary>
    /// Decodes the rest of the stream so the bit reader ends up past the final block.
    /// </summary>
    public void Drain()
    {
      byte[] buffer = new byte[1024];
      do
        ;
      while (this.Read(buffer, 0, 1024) > 0);
    }

    private static int DecodeSymbol(Inflater.BitReader reader, HuffmanNode node)
    {
      // Each bit picks cc for 1 and cb for 0, until a node with bz set is reached, whose ca is
      // returned.
      while (node != null && !node.bz)
        node = reader.ReadBits(1) > 0 ? node.cc : node.cb;
      return node.ca;
    }

    private static int DecodeLength(Inflater.BitReader reader, int symbol)
    {
      int value;
      int extraBits;
      DeflateTables.bm(symbol, out value, out extraBits);
      // Adds extraBits bits from the stream to the value that DeflateTables.bm gives for this
      // symbol.
      return extraBits <= 0 ? value : value + reader.ReadBits(extraBits);
    }

    private static int DecodeDistance(Inflater.BitReader reader, HuffmanNode node)
    {
      int code = DecodeSymbol(reader, node);
      // The decoded code indexes DeflateTables.bk for a base and DeflateTables.bl for an extra-bit
      // count, and those extra bits are added to the base.
      int baseDistance = DeflateTables.bk[code];
      int extraBits = DeflateTables.bl[code];
      if (extraBits <= 0)
        return baseDistance;
      return baseDistance + reader.ReadBits(extraBits);
    }

    private void ReadDynamicTables(Inflater.BitReader reader, out HuffmanEntry[] literalCodes, out HuffmanEntry[] distanceCodes)
    {
      // The counts are stored biased: 257 to 288 literal/length lengths, 1 to 32 distance lengths,
      // and 4 to 19 code-length lengths.
      int literalCount = reader.ReadBits(5) + 257;
      int distanceCount = reader.ReadBits(5) + 1;
      int codeLengthCount = reader.ReadBits(4) + 4;
      int[] order = DeflateTables.bh;
      int[] codeLengthLengths = new int[19];
      // Lengths are placed in the order given by DeflateTables.bh; entries beyond codeLengthCount
      // stay zero.
      for (int index = 0; index < codeLengthCount; index++)
        codeLengthLengths[order[index]] = reader.ReadBits(3);
      HuffmanNode codeLengthTree = DeflateTables.dj(DeflateTables.bm(codeLengthLengths));
      // Literal and distance lengths are decoded as one run, so a repeat may cross from the
      // literal part into the distance part; the array is split afterwards.
      int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);
      literalCodes = new HuffmanEntry[literalCount];
      for (int index = 0; index < literalCount; index++)
        literalCodes[index].Bits = lengths[index];
      DeflateTables.bm(literalCodes);
      distanceCodes = new HuffmanEntry[distanceCount];
      for (int index = 0; index < distanceCount; index++)
        distanceCodes[index].Bits = lengths[index + literalCount];
      DeflateTables.bm(distanceCodes);
    }

    private static int[] ReadCodeLengths(Inflater.BitReader reader, HuffmanNode node, int count)
    {
      int[] lengths = new int[count];
      for (int index = 0; index < count; index++)
      {
        int symbol = DecodeSymbol(reader, node);
        if (symbol < 16)
        {
          // Values 0 to 15 are lengths taken as they are.
          lengths[index] = symbol;
        }
        else if (symbol == 16)
        {
          // 16 repeats the previous length 3 to 6 times; index is moved to the run's last entry so
          // that the loop increment steps past it.
          int repeat = reader.ReadBits(2) + 3;
          for (int offset = 0; offset < repeat; offset++)
            lengths[index + offset] = lengths[index - 1];
          index += repeat - 1;
        }
        else if (symbol == 17)
        {
          // 17 and 18 mark 3 to 10 and 11 to 138 zero lengths; the new array already holds zeros,
          // so only index moves.
          int zeros = reader.ReadBits(3) + 3;
          index += zeros - 1;
        }
        else if (symbol == 18)
        {
          int zeros = reader.ReadBits(7) + 11;
          index += zeros - 1;
        }
      }
      return lengths;
    }
  }

  /// <summary>
  /// Keeps loaded bytes in a 32-bit accumulator; bitIndex is the next unread bit and bitCount the
  /// number of bits loaded.
  /// </summary>
  private sealed class BitReader
  {
    private System.IO.Stream stream;
    private uint bits;
    private int bitIndex;
    private int bitCount;
    internal long BitPosition;

    internal BitReader(System.IO.Stream input) => this.stream = input;

    internal int ReadBits(int count)
    {
      this.BitPosition += (long) count;
      // Loads only the whole bytes the shortfall needs. Example: 3 bits buffered and 12 requested
      // gives a shortfall of 9, so two bytes are loaded and 7 bits remain. At end of stream,
      // ReadByte returns -1 and the checked cast throws OverflowException.
      for (int index = count - (this.bitCount - this.bitIndex); index > 0; index -= 8)
      {
        this.bits |= checked ((uint) this.stream.ReadByte()) << this.bitCount;
        this.bitCount += 8;
      }
      int num = (int) (this.bits >> this.bitIndex) & (1 << count) - 1;
      this.bitIndex += count;
      if (this.bitCount == this.bitIndex)
      {
        this.bitCount = this.bitIndex = 0;
        this.bits = 0U;
        return num;
      }
      // After a whole byte has been used, the consumed bits are shifted out, so bitIndex stays
      // below 8 between calls.
      if (this.bitIndex >= 8)
      {
        this.bits >>= this.bitIndex;
        this.bitCount -= this.bitIndex;
        this.bitIndex = 0;
      }
      return num;
    }

    internal void AlignToByte()
    {
      // Unread bits that are dropped still count in BitPosition, and the next read starts at a
      // byte boundary.
      if (this.bitCount != this.bitIndex)
        this.BitPosition += (long) (this.bitCount - this.bitIndex);
      this.bitCount = this.bitIndex = 0;
      this.bits = 0U;
    }

    internal void ReadBytes(byte[] buffer, int offset, int count)
    {
      while (count > 0)
      {
        int num = this.stream.Read(buffer, offset, count);
        if (num <= 0)
          throw new System.IO.EndOfStreamException();
        // Raw bytes bypass the accumulator and add 8 bits each to BitPosition.
        this.BitPosition += (long) (num << 3);
        offset += num;
        count -= num;
      }
    }
  }

  /// <summary>
  /// position is the next slot to write, and totalWritten counts every byte ever written.
  /// </summary>
  private sealed class OutputWindow
  {
    private byte[] buffer;
    private int position;
    internal int size;
    internal long totalWritten;

    internal OutputWindow(int windowSize)
    {
      this.size = windowSize;
      this.buffer = new byte[windowSize];
    }

    internal void WriteByte(byte value)
    {
      byte[] numArray = this.buffer;
      int index = this.position;
      this.position = index + 1;
      numArray[index] = value;
      if (this.position >= this.size)
        this.position = 0;
      this.totalWritten += 1L;
    }

    internal void Write(byte[] data, int offset, int count)
    {
      this.totalWritten += (long) count;
      // A write at least as large as the ring keeps only its last size bytes, laid out from slot
      // 0.
      if (count >= this.size)
      {
        Array.Copy(data, offset + count - this.size, this.buffer, 0, this.size);
        this.position = 0;
        return;
      }
      // A wrapping write is split in two. Example: size 10, position 8, count 5 writes 2 bytes at
      // slots 8–9 and 3 at slots 0–2, leaving position 3.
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
        this.position = 0;
    }

    internal byte[] CopyFromHistory(int distance, int length)
    {
      byte[] result = new byte[length];
      // History starts distance bytes before position and wraps to the end of the ring if needed.
      // Example: size 10, position 2, distance 5, length 4 reads slots 7–9, then slot 0.
      if (this.position >= distance)
      {
        Array.Copy(this.buffer, this.position - distance, result, 0, length);
        return result;
      }
      int tail = distance - this.position;
      if (tail >= length)
      {
        Array.Copy(this.buffer, this.size - tail, result, 0, length);
      }
      else
      {
        Array.Copy(this.buffer, this.size - tail, result, 0, tail);
        Array.Copy(this.buffer, 0, result, tail, length - tail);
      }
      return result;
    }
  }
}
