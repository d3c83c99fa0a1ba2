/// <summary>
/// Decompresses a Deflate-style bit stream into a destination stream, with CopyStream pulling up to
/// 81920 bytes at a time from a Decoder until Read returns zero. Decoder reads a block header, then
/// serves bytes from that block through ReadBlock until the block yields nothing, then reads the
/// next header. The last-block flag ends decoding. BitReader hands out bits least-significant first
/// and counts consumed bits in position. SlidingWindow keeps recent output so back-references can
/// copy earlier bytes, and every emitted byte, whether stored, literal or copied, is written to it
/// so distances stay valid across Read calls.
/// </summary>
internal sealed class DeflateHelpers
{
	public static void CopyStream(System.IO.Stream source, System.IO.Stream destination)
	{
		byte[] buffer = new byte[81920];
		DeflateHelpers.Decoder decoder = new DeflateHelpers.Decoder(source);
		int read;
		// Read returns 0 only once the decoder has finished, so this loop ends after the last
		// block.
		while ((read = decoder.Read(buffer, 0, buffer.Length)) > 0)
		{
			destination.Write(buffer, 0, read);
		}
	}

	public DeflateHelpers()
	{
	}

	public sealed class Decoder
	{
		/// <summary>
		/// The header's type field is four bits wide, and these values are compared against it.
		/// </summary>
		private const int StoredBlock = 8;

		private const int FixedBlock = 6;

		private const int DynamicBlock = 7;

		private DeflateHelpers.BitReader reader;

		private HuffmanTables tables;

		private bool lastBlock;

		private int storedRemaining;

		private long blockStart;

		private long blockEnd;

		private bool finished;

		/// <summary>
		/// Bytes of a back-reference left unwritten because the caller's buffer filled; the next
		/// ReadBlock resumes them using copyDistance.
		/// </summary>
		private int copyRemaining;

		/// <summary>
		/// Set when symbol 256 is decoded; stored blocks set it at the header so the Huffman path
		/// is skipped.
		/// </summary>
		private bool endOfBlock;

		private DeflateHelpers.SlidingWindow window = new DeflateHelpers.SlidingWindow(32769);

		/// <summary>
		/// A negative value means no block is open, so Read reads a new header.
		/// </summary>
		private int blockType = -1;

		private int copyDistance = -1;

		public Decoder(System.IO.Stream input)
		{
			reader = new DeflateHelpers.BitReader(input);
		}

		public int Read(byte[] data, int index, int length)
		{
			if (length == 0 || finished)
			{
				return 0;
			}
			int total = 0;
			while (total < length)
			{
				// ReadBlockHeader returns false only when the last block is already done, which
				// latches finished.
				while (blockType < 0 && !finished)
				{
					finished = !ReadBlockHeader();
				}
				if (finished)
				{
					break;
				}
				int read = ReadBlock(data, index + total, length - total);
				if (read > 0)
				{
					total += read;
				}
				else
				{
					// A block that yields no bytes is exhausted, and clearing blockType forces the
					// next header read.
					blockType = -1;
				}
			}
			return total;
		}

		private bool ReadBlockHeader()
		{
			if (lastBlock)
			{
				return false;
			}
			blockStart = reader.position;
			// The header is one last-block bit followed by a four-bit type field.
			lastBlock = reader.ReadBits(1) > 0;
			blockType = reader.ReadBits(4);
			if (blockType == StoredBlock)
			{
				// Stored data starts on a byte boundary, so the leftover bits of the current byte
				// are dropped.
				reader.AlignToByte();
				// The byte count is the 16-bit field XORed with a constant mask; a field equal to
				// the mask gives zero bytes.
				storedRemaining = reader.ReadBits(16) ^ 21543;
				tables = null;
				endOfBlock = true;
			}
			else if (blockType == FixedBlock)
			{
				storedRemaining = 0;
				tables = DeflateTables.fixedFlag;
				endOfBlock = false;
			}
			else if (blockType == DynamicBlock)
			{
				HuffmanSymbol[] literals;
				HuffmanSymbol[] distances;
				ReadDynamicTables(reader, out literals, out distances);
				storedRemaining = 0;
				tables = DeflateTables.qd(literals, distances);
				endOfBlock = false;
			}
			blockEnd = reader.position;
			return true;
		}

		private int ReadBlock(byte[] buffer, int offset, int count)
		{
			int start = offset;
			if (blockType == StoredBlock)
			{
				// Once storedRemaining is 0, nothing is read and 0 is returned, which ends the
				// block.
				if (storedRemaining > 0)
				{
					int chunk = System.Math.Min(count, storedRemaining);
					reader.ReadRaw(buffer, offset, chunk);
					window.Write(buffer, offset, chunk);
					storedRemaining -= chunk;
					offset += chunk;
				}
			}
			else if (!endOfBlock)
			{
				// A match cut short by a full buffer in an earlier call is finished first.
				if (copyRemaining > 0)
				{
					CopyMatch(buffer, ref offset, ref count);
				}
				if (count > 0)
				{
					do
					{
						int symbol = DecodeSymbol(reader, tables.re);
						// After symbol 256, the next ReadBlock skips decoding and returns 0.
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
							// Symbols 257 to 285 carry a match length, and the distance code
							// follows directly in the bit stream.
							int matchLength = ReadLength(reader, symbol);
							copyDistance = ReadDistance(reader, tables.rf);
							// The distance must be at least 1 and cannot reach past the window or
							// before the first byte written; after 10 bytes of output, a distance
							// of 11 is rejected.
							if (copyDistance < 1 || copyDistance > window.size || copyDistance > window.totalWritten)
							{
								throw new System.IO.InvalidDataException("Invalid back-reference distance.");
							}
							copyRemaining = matchLength;
							CopyMatch(buffer, ref offset, ref count);
						}
					}
					while (count > 0);
				}
			}
			blockEnd = reader.position;
			return offset - start;
		}

		private void CopyMatch(byte[] buffer, ref int offset, ref int count)
		{
			int length = System.Math.Min(copyRemaining, count);
			// At most distance bytes are taken, and an overlapping match repeats that chunk; with
			// distance 2 over "ab" and length 5, the output is ab, ab, a.
			byte[] chunk = window.CopyRecent(copyDistance, System.Math.Min(length, copyDistance));
			count -= length;
			copyRemaining -= length;
			while (length > chunk.Length)
			{
				System.Array.Copy(chunk, 0, buffer, offset, chunk.Length);
				offset += chunk.Length;
				length -= chunk.Length;
				// Copied bytes also enter the window, so later distances count them.
				window.Write(chunk, 0, chunk.Length);
			}
			System.Array.Copy(chunk, 0, buffer, offset, length);
			offset += length;
			window.Write(chunk, 0, length);
		}

		public bool Skip(int count)
		{
			byte[] e = new byte[1024];
			int r;
			while (count > 0 && (r = Read(e, 0, System.Math.Min(1024, count))) > 0)
			{
				count -= r;
			}
			// The result is false if the stream ends before count bytes are discarded.
			return count <= 0;
		}

		public void Drain()
		{
			byte[] e = new byte[1024];
			while (Read(e, 0, 1024) > 0)
			{
			}
		}

		private static int DecodeSymbol(DeflateHelpers.BitReader reader, HuffmanNode node)
		{
			while (node != null && !node.ra)
			{
				// Each step uses one bit to choose between two linked nodes, and reaching null
				// means the bits match no code.
				node = ((reader.ReadBits(1) > 0) ? node.rd : node.rc);
			}
			if (node == null)
			{
				throw new System.IO.InvalidDataException("Invalid Huffman code.");
			}
			return node.rb;
		}

		private static int ReadLength(DeflateHelpers.BitReader reader, int symbol)
		{
			int baseValue;
			int extraBits;
			DeflateTables.qg(symbol, out baseValue, out extraBits);
			if (extraBits > 0)
			{
				return baseValue + reader.ReadBits(extraBits);
			}
			return baseValue;
		}

		private static int ReadDistance(DeflateHelpers.BitReader reader, HuffmanNode node)
		{
			int symbol = DecodeSymbol(reader, node);
			// The distance symbol indexes lengthBase for the base value and distanceBase for the
			// extra-bit count.
			int baseValue = DeflateTables.lengthBase[symbol];
			int extraBits = DeflateTables.distanceBase[symbol];
			if (extraBits <= 0)
			{
				return baseValue;
			}
			return baseValue + reader.ReadBits(extraBits);
		}

		private void ReadDynamicTables(DeflateHelpers.BitReader reader, out HuffmanSymbol[] literals, out HuffmanSymbol[] distances)
		{
			// The counts read are literal 257 to 288, distance 1 to 32, and code-length 4 to 19.
			int literalCount = reader.ReadBits(5) + 257;
			int distanceCount = reader.ReadBits(5) + 1;
			int codeLengthCount = reader.ReadBits(4) + 4;
			int[] order = DeflateTables.codeOrder;
			int[] codeLengths = new int[19];
			// Lengths arrive in codeOrder order, and entries that are not sent stay 0.
			for (int i = 0; i < codeLengthCount; i++)
			{
				codeLengths[order[i]] = reader.ReadBits(3);
			}
			HuffmanNode tree = DeflateTables.qe(DeflateTables.qb(codeLengths));
			// Both alphabets' lengths are decoded as one run, so repeats can cross from literals
			// into distances.
			int[] lengths = ReadCodeLengths(reader, tree, literalCount + distanceCount);
			literals = new HuffmanSymbol[literalCount];
			for (int i = 0; i < literalCount; i++)
			{
				literals[i].Length = lengths[i];
			}
			DeflateTables.qc(literals);
			distances = new HuffmanSymbol[distanceCount];
			for (int i = 0; i < distanceCount; i++)
			{
				distances[i].Length = lengths[i + literalCount];
			}
			DeflateTables.qc(distances);
		}

		private static int[] ReadCodeLengths(DeflateHelpers.BitReader reader, HuffmanNode tree, int count)
		{
			int[] lengths = new int[count];
			for (int i = 0; i < count; i++)
			{
				int symbol = DecodeSymbol(reader, tree);
				if (symbol < 16)
				{
					lengths[i] = symbol;
				}
				else if (symbol == 16)
				{
					int repeat = reader.ReadBits(2) + 3;
					// Symbol 16 repeats the previous length 3 to 6 times and needs a previous
					// entry and enough room left.
					if (i == 0 || i + repeat > count)
					{
						throw new System.IO.InvalidDataException("Invalid code length repeat.");
					}
					for (int j = 0; j < repeat; j++)
					{
						lengths[i + j] = lengths[i - 1];
					}
					i += repeat - 1;
				}
				else if (symbol == 17)
				{
					int zeros = reader.ReadBits(3) + 3;
					// Symbols 17 and 18 skip 3 to 10 and 11 to 138 entries, which stay 0 from the
					// array's creation.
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
		private uint buffer;

		private int bitOffset;

		private int bitCount;

		private System.IO.Stream stream;

		internal long position;

		internal BitReader(System.IO.Stream e)
		{
			stream = e;
		}

		internal int ReadBits(int e)
		{
			// position counts bits requested, not bytes fetched.
			position += e;
			// Whole bytes are appended above the unread bits until at least e bits are available.
			for (int r = e - (bitCount - bitOffset); r > 0; r -= 8)
			{
				buffer |= checked((uint)stream.ReadByte()) << bitCount;
				bitCount += 8;
			}
			int by = (int)(buffer >> bitOffset) & ((1 << e) - 1);
			bitOffset += e;
			if (bitCount == bitOffset)
			{
				bitCount = (bitOffset = 0);
				buffer = 0u;
				return by;
			}
			// Consumed bytes are shifted out so bitOffset stays below 8 and the buffer keeps room.
			if (bitOffset >= 8)
			{
				buffer >>= bitOffset;
				bitCount -= bitOffset;
				bitOffset = 0;
			}
			return by;
		}

		internal void AlignToByte()
		{
			if (bitCount != bitOffset)
			{
				position += bitCount - bitOffset;
			}
			bitCount = (bitOffset = 0);
			buffer = 0u;
		}

		internal void ReadRaw(byte[] e, int r, int @as)
		{
			while (@as > 0)
			{
				int by = stream.Read(e, r, @as);
				if (by <= 0)
				{
					throw new System.IO.EndOfStreamException();
				}
				// position is kept in bits, so each byte adds 8.
				position += by << 3;
				r += by;
				@as -= by;
			}
		}
	}

	private sealed class SlidingWindow
	{
		private byte[] data;

		private int head;

		internal int size;

		internal long totalWritten;

		internal SlidingWindow(int e)
		{
			size = e;
			data = new byte[e];
		}

		internal void WriteByte(byte e)
		{
			data[head++] = e;
			if (head >= size)
			{
				head = 0;
			}
			totalWritten++;
		}

		internal void Write(byte[] source, int offset, int count)
		{
			totalWritten += count;
			// An oversized write keeps only its last size bytes, stored from index 0 with head
			// reset to 0.
			if (count >= size)
			{
				System.Array.Copy(source, offset + count - size, data, 0, size);
				head = 0;
				return;
			}
			// The write wraps around the end: with size 10, head 8 and count 5, two bytes go to
			// the end, three go to the front, and head becomes 3.
			if (head + count > size)
			{
				int first = size - head;
				int rest = head + count - size;
				System.Array.Copy(source, offset, data, head, first);
				System.Array.Copy(source, offset + first, data, 0, rest);
				head = rest;
				return;
			}
			System.Array.Copy(source, offset, data, head, count);
			head += count;
			if (head == size)
			{
				head = 0;
			}
		}

		internal byte[] CopyRecent(int distance, int length)
		{
			byte[] result = new byte[length];
			// head is one past the newest byte, so with head 5 and distance 3 the copy starts at
			// index 2.
			if (head >= distance)
			{
				System.Array.Copy(data, head - distance, result, 0, length);
				return result;
			}
			// Otherwise the start wraps, taking back bytes from the tail and the rest from the
			// front.
			int back = distance - head;
			if (back >= length)
			{
				System.Array.Copy(data, size - back, result, 0, length);
			}
			else
			{
				System.Array.Copy(data, size - back, result, 0, back);
				System.Array.Copy(data, 0, result, back, length - back);
			}
			return result;
		}
	}
}
/// <summary>
/// Pairs a code with its bit length; ReadDynamicTables sets only Length before passing the arrays
/// to DeflateTables.
/// </summary>
internal struct HuffmanSymbol
{
	public int Code;

	public int Length;
}
