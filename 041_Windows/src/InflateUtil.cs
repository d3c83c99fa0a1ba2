/*
 * Decompresses a stream in a deflate-style format. Decompress pulls output from an Inflater in
 * 81920-byte chunks and writes each chunk to the output stream until Read returns nothing. The
 * Inflater reads block headers through a BitReader that delivers bits least-significant first,
 * then emits stored bytes, literals and back-references. Every emitted byte is also written into
 * an OutputWindow ring buffer so that later back-references can copy from it. Block types 1, 5 and
 * 3 select a stored block, the fixed tree from DeflateTables, and a tree built from code lengths
 * read from the stream; a blockType of -1 means the next header must be read first. GetStateCode
 * and GetAltStateCode are standalone value lookups alongside the decoder.
 */
using System;
using System.IO;

internal sealed class InflateUtil
{
	/// <summary>
	/// Loops until Inflater.Read returns zero or less, so the output receives exactly the decoded
	/// bytes. The output stream is neither flushed nor closed here.
	/// </summary>
	public static void Decompress(Stream input, Stream output)
	{
		byte[] buffer = new byte[81920];
		Inflater inflater = new Inflater(input);
		while (true)
		{
			int read = inflater.Read(buffer, 0, buffer.Length);
			if (read <= 0)
			{
				break;
			}
			output.Write(buffer, 0, read);
		}
	}

	/// <summary>
	/// Maps seven specific inputs to the codes 0 to 6. For example, 75 gives 0 and 72 gives 6; any
	/// other value gives -1.
	/// </summary>
	internal static int GetStateCode(int value)
	{
		switch (value)
		{
		case 72:
			return 6;
		case 73:
			return 4;
		case 75:
			return 0;
		case 77:
			return 2;
		case 78:
			return 5;
		case 81:
			return 1;
		case 86:
			return 3;
		default:
			return -1;
		}
	}

	/// <summary>
	/// Maps six specific inputs to negative codes. For example, 108 gives -59 and 127 gives -256;
	/// any other value gives -1.
	/// </summary>
	internal static int GetAltStateCode(int value)
	{
		switch (value)
		{
		case 108:
			return -59;
		case 122:
			return -4;
		case 127:
			return -256;
		case 128:
			return -28;
		case 129:
			return -241;
		case 133:
			return -251;
		default:
			return -1;
		}
	}

	/// <summary>
	/// Pull-based decoder. Its fields keep the position inside the current block across calls, so
	/// callers may request any count and resume where the last Read stopped.
	/// </summary>
	public sealed class Inflater
	{
		private BitReader reader;

		private HuffmanTree tree;

		/// <summary>
		/// Set from the first header bit. Once it is true, the next ReadBlockHeader returns false
		/// and Read marks the stream finished.
		/// </summary>
		private bool lastBlock;

		/// <summary>
		/// Bytes still to be copied from the current stored block. Only type 1 blocks set this to a
		/// nonzero value.
		/// </summary>
		private int storedRemaining;

		private long blockStart;

		private long readPosition;

		private bool finished;

		/// <summary>
		/// Part of a back-reference that did not fit in the caller's buffer. CopyPending finishes
		/// it at the start of the next ReadBlockData call.
		/// </summary>
		private int copyRemaining;

		/// <summary>
		/// Becomes true when symbol 256 is decoded, after which ReadBlockData returns 0 for this
		/// block so that Read resets blockType.
		/// </summary>
		private bool blockEnd;

		/// <summary>
		/// Ring buffer of recent output. Back-reference distances index backwards into it, so a
		/// distance cannot reach further than its 32769 bytes.
		/// </summary>
		private OutputWindow window = new OutputWindow(32769);

		/// <summary>
		/// A value of -1 tells Read that a new header must be read before any more data.
		/// </summary>
		private int blockType = -1;

		private int copyDistance = -1;

		public Inflater(Stream input)
		{
			reader = new BitReader(input);
		}

		/// <summary>
		/// Fills buffer[offset..offset+count) across block boundaries. When ReadBlockData returns
		/// 0, the block is exhausted and blockType goes back to -1, so the next pass reads a
		/// header. For example, a stored block with 10 bytes left and count 16 copies 10 bytes,
		/// then the next pass gets 0, reads a header and continues into the next block. Returns
		/// fewer than count only when the final block has ended.
		/// </summary>
		public int Read(byte[] buffer, int offset, int count)
		{
			if (count == 0 || finished)
			{
				return 0;
			}
			int total = 0;
			while (total < count)
			{
				while (blockType < 0 && !finished)
				{
					finished = !ReadBlockHeader();
				}
				if (finished)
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
		/// A header is one last-block bit followed by a 3-bit type. It returns false only when the
		/// previous block was flagged as last.
		/// </summary>
		private bool ReadBlockHeader()
		{
			if (lastBlock)
			{
				return false;
			}
			blockStart = reader.bitPosition;
			lastBlock = reader.ReadBits(1) > 0;
			blockType = reader.ReadBits(3);
			if (blockType == 1)
			{
				// A stored length starts on a byte boundary, so leftover bits of the current byte
				// are dropped first.
				reader.AlignToByte();
				// The 16-bit length is stored XORed with 0x3621; applying the XOR again gives the
				// byte count.
				storedRemaining = reader.ReadBits(16) ^ 0x3621;
				tree = null;
				blockEnd = true;
			}
			else if (blockType == 5)
			{
				storedRemaining = 0;
				tree = DeflateTables.FixedTree;
				blockEnd = false;
			}
			else if (blockType == 3)
			{
				ReadDynamicTrees(reader, out var literalCodes, out var distanceCodes);
				storedRemaining = 0;
				tree = DeflateTables.gq(literalCodes, distanceCodes);
				blockEnd = false;
			}
			// Records where block data begins, after any length field or tree description.
			readPosition = reader.bitPosition;
			return true;
		}

		/// <summary>
		/// Returns the number of bytes written. A result of 0 means the current block has nothing
		/// more to give. Stored data is copied straight from the stream. Huffman data is decoded
		/// symbol by symbol: below 256 is a literal byte, 256 ends the block, and 257 to 285 start
		/// a length/distance copy.
		/// </summary>
		private int ReadBlockData(byte[] buffer, int offset, int count)
		{
			int start = offset;
			if (blockType == 1)
			{
				if (storedRemaining > 0)
				{
					int length = Math.Min(count, storedRemaining);
					reader.ReadBytes(buffer, offset, length);
					// Stored bytes still go into the window, because later blocks may refer back
					// to them.
					window.Write(buffer, offset, length);
					storedRemaining -= length;
					offset += length;
				}
			}
			else if (!blockEnd)
			{
				if (copyRemaining > 0)
				{
					// Finishes a copy left over from the previous call before any new symbol is
					// decoded, so bytes stay in order.
					CopyPending(buffer, ref offset, ref count);
				}
				if (count > 0)
				{
					do
					{
						int symbol = DecodeSymbol(reader, tree.gm);
						blockEnd = symbol == 256;
						if (blockEnd)
						{
							break;
						}
						if (symbol < 256)
						{
							buffer[offset++] = (byte)symbol;
							window.WriteByte((byte)symbol);
							count--;
							continue;
						}
						if (symbol <= 285)
						{
							// The length must be read before the distance, because both come from
							// the same bit sequence in that order.
							int length = ReadLength(reader, symbol);
							copyDistance = ReadDistance(reader, tree.gn);
							copyRemaining = length;
							CopyPending(buffer, ref offset, ref count);
						}
					}
					while (count > 0);
				}
			}
			readPosition = reader.bitPosition;
			return offset - start;
		}

		/// <summary>
		/// Copies min(copyRemaining, count) bytes. At most copyDistance bytes are fetched, because
		/// a copy longer than its distance repeats that span. For example, with distance 2, length
		/// 5 and history "ab", the loop writes "ab" twice and then "a", giving "ababa". Each chunk
		/// is appended to the window, so the window matches the output.
		/// </summary>
		private void CopyPending(byte[] buffer, ref int offset, ref int count)
		{
			int length = Math.Min(copyRemaining, count);
			byte[] history = window.CopyFromHistory(copyDistance, Math.Min(length, copyDistance));
			count -= length;
			copyRemaining -= length;
			while (length > history.Length)
			{
				Array.Copy(history, 0, buffer, offset, history.Length);
				offset += history.Length;
				length -= history.Length;
				window.Write(history, 0, history.Length);
			}
			Array.Copy(history, 0, buffer, offset, length);
			offset += length;
			window.Write(history, 0, length);
		}

		/// <summary>
		/// Decodes and discards up to count bytes in 1024-byte steps. Returns true when all were
		/// consumed and false if the data ended first.
		/// </summary>
		public bool Skip(int count)
		{
			byte[] array = new byte[1024];
			int num;
			while (count > 0 && (num = Read(array, 0, Math.Min(1024, count))) > 0)
			{
				count -= num;
			}
			return count <= 0;
		}

		/// <summary>
		/// Decodes and discards everything up to the end of the final block.
		/// </summary>
		public void Drain()
		{
			byte[] array = new byte[1024];
			while (Read(array, 0, 1024) > 0)
			{
			}
		}

		/// <summary>
		/// Walks from the given node one bit per step, following gp on a 1 bit and go on a 0 bit,
		/// until it reaches a node whose gm is true, and returns that node's gn.
		/// </summary>
		private static int DecodeSymbol(BitReader reader, HuffmanNode node)
		{
			while (node != null && !node.gm)
			{
				node = reader.ReadBits(1) > 0 ? node.gp : node.go;
			}
			return node.gn;
		}

		/// <summary>
		/// DeflateTables.gx supplies a base value and an extra-bit count for the symbol. When the
		/// count is positive, that many bits are read and added to the base.
		/// </summary>
		private static int ReadLength(BitReader reader, int symbol)
		{
			DeflateTables.gx(symbol, out var length, out var extraBits);
			if (extraBits <= 0)
			{
				return length;
			}
			return length + reader.ReadBits(extraBits);
		}

		/// <summary>
		/// The decoded symbol indexes DeflateTables.LengthBase and LengthExtra for the base and the
		/// extra-bit count. Any extra bits are read and added to the base.
		/// </summary>
		private static int ReadDistance(BitReader reader, HuffmanNode root)
		{
			int symbol = DecodeSymbol(reader, root);
			int distance = DeflateTables.LengthBase[symbol];
			int extraBits = DeflateTables.LengthExtra[symbol];
			if (extraBits <= 0)
			{
				return distance;
			}
			return distance + reader.ReadBits(extraBits);
		}

		/// <summary>
		/// Reads 5 bits plus 257 for the literal count, 5 bits plus 1 for the distance count, and 4
		/// bits plus 4 for the code-length count. For example, a literal field of 29 gives 286.
		/// Code-length lengths arrive 3 bits each in CodeLengthOrder order, and unsent slots of the
		/// 19-entry array stay 0. One run of lengths is then decoded and split: the first
		/// literalCount entries go to the literal codes and the rest to the distance codes.
		/// </summary>
		private void ReadDynamicTrees(BitReader reader, out HuffmanCode[] literalCodes, out HuffmanCode[] distanceCodes)
		{
			int literalCount = reader.ReadBits(5) + 257;
			int distanceCount = reader.ReadBits(5) + 1;
			int codeLengthCount = reader.ReadBits(4) + 4;
			int[] order = DeflateTables.CodeLengthOrder;
			int[] codeLengths = new int[19];
			for (int index = 0; index < codeLengthCount; index++)
			{
				codeLengths[order[index]] = reader.ReadBits(3);
			}
			HuffmanNode codeLengthTree = DeflateTables.gr(DeflateTables.go(codeLengths));
			int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);
			literalCodes = new HuffmanCode[literalCount];
			for (int index = 0; index < literalCount; index++)
			{
				literalCodes[index].gn = lengths[index];
			}
			DeflateTables.gp(literalCodes);
			distanceCodes = new HuffmanCode[distanceCount];
			for (int index = 0; index < distanceCount; index++)
			{
				distanceCodes[index].gn = lengths[index + literalCount];
			}
			DeflateTables.gp(distanceCodes);
		}

		/// <summary>
		/// Symbols 0 to 15 are literal lengths. Symbol 16 repeats the previous length 3 to 6 times,
		/// from 2 extra bits. Symbol 17 gives 3 to 10 zeros from 3 bits, and symbol 18 gives 11 to
		/// 138 zeros from 7 bits. The zeros are simply skipped, relying on the new array being
		/// zero-filled. Each run advances index by its size minus one, because the loop adds the
		/// last one; for example, an 18 with bits 0 skips 11 entries.
		/// </summary>
		private static int[] ReadCodeLengths(BitReader reader, HuffmanNode root, int count)
		{
			int[] lengths = new int[count];
			for (int index = 0; index < count; index++)
			{
				int symbol = DecodeSymbol(reader, root);
				if (symbol < 16)
				{
					lengths[index] = symbol;
				}
				else if (symbol == 16)
				{
					int repeat = reader.ReadBits(2) + 3;
					for (int step = 0; step < repeat; step++)
					{
						lengths[index + step] = lengths[index - 1];
					}
					index += repeat - 1;
				}
				else if (symbol == 17)
				{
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
	/// Delivers bits least-significant first from whole bytes held in a 32-bit buffer. bitPosition
	/// counts every bit consumed, including skipped and raw-byte reads.
	/// </summary>
	private sealed class BitReader
	{
		private uint bitBuffer;

		private int bitsUsed;

		private int bitsLoaded;

		private Stream stream;

		internal long bitPosition;

		internal BitReader(Stream input)
		{
			stream = input;
		}

		/// <summary>
		/// Loads one byte at a time above the already loaded bits until count bits are available,
		/// then masks with (1 &lt;&lt; count) - 1. For example, with 3 bits buffered and count 5,
		/// one byte is loaded. At the end of input ReadByte returns -1, and the checked cast throws
		/// OverflowException.
		/// </summary>
		internal int ReadBits(int count)
		{
			bitPosition += count;
			for (int missing = count - (bitsLoaded - bitsUsed); missing > 0; missing -= 8)
			{
				bitBuffer |= checked((uint)stream.ReadByte()) << bitsLoaded;
				bitsLoaded += 8;
			}
			int value = (int)(bitBuffer >> bitsUsed) & ((1 << count) - 1);
			bitsUsed += count;
			// When every loaded bit is used, the buffer is cleared so the next byte loads at bit
			// 0.
			if (bitsLoaded == bitsUsed)
			{
				bitsLoaded = (bitsUsed = 0);
				bitBuffer = 0u;
				return value;
			}
			// Shifts consumed bits out so that new bytes can still fit within the 32-bit buffer.
			if (bitsUsed >= 8)
			{
				bitBuffer >>= bitsUsed;
				bitsLoaded -= bitsUsed;
				bitsUsed = 0;
			}
			return value;
		}

		/// <summary>
		/// Discards every buffered unread bit and adds their count to bitPosition, so that
		/// ReadBytes can then read from the stream.
		/// </summary>
		internal void AlignToByte()
		{
			if (bitsLoaded != bitsUsed)
			{
				bitPosition += bitsLoaded - bitsUsed;
			}
			bitsLoaded = (bitsUsed = 0);
			bitBuffer = 0u;
		}

		/// <summary>
		/// Reads the stream directly and bypasses the bit buffer, so it gives correct data only
		/// after AlignToByte has emptied that buffer.
		/// </summary>
		internal void ReadBytes(byte[] buffer, int offset, int count)
		{
			// A short read is repeated until count bytes have arrived; the end of input throws.
			while (count > 0)
			{
				int read = stream.Read(buffer, offset, count);
				if (read <= 0)
				{
					throw new EndOfStreamException();
				}
				// Bytes are counted as bits, eight each, to keep bitPosition consistent with
				// ReadBits.
				bitPosition += read << 3;
				offset += read;
				count -= read;
			}
		}
	}

	/// <summary>
	/// Circular history of output. position is the next write index, and totalWritten counts every
	/// byte ever written.
	/// </summary>
	private sealed class OutputWindow
	{
		private byte[] buffer;

		private int position;

		internal int windowSize;

		internal long totalWritten;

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
			totalWritten++;
		}

		/// <summary>
		/// Has three cases. A write at least as long as the window keeps only its last windowSize
		/// bytes and restarts at 0. A write past the end is split. Otherwise the bytes are copied
		/// in place. For example, position 32760 with count 20 puts 9 bytes at the end and 11 at
		/// the start, leaving position at 11.
		/// </summary>
		internal void Write(byte[] data, int offset, int count)
		{
			totalWritten += count;
			if (count >= windowSize)
			{
				Array.Copy(data, offset + count - windowSize, buffer, 0, windowSize);
				position = 0;
				return;
			}
			if (position + count > windowSize)
			{
				int firstPart = windowSize - position;
				int secondPart = position + count - windowSize;
				Array.Copy(data, offset, buffer, position, firstPart);
				Array.Copy(data, offset + firstPart, buffer, 0, secondPart);
				position = secondPart;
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
		/// Returns length bytes starting distance bytes before position. When distance exceeds
		/// position, the start wraps to windowSize minus the difference. For example, position 5,
		/// distance 8 and length 6 copy 3 bytes from the end and 3 from index 0. CopyPending keeps
		/// length no larger than distance.
		/// </summary>
		internal byte[] CopyFromHistory(int distance, int length)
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
