/*
 * Decompresses a block-structured, bit-packed input stream into an output stream. CopyStream pulls
 * 4 KB chunks through InflateStream. InflateStream reads a block header, then fills the caller's
 * buffer with raw stored bytes or with symbols decoded by walking Huffman trees one bit at a time.
 * Every decoded byte is also written to an OutputWindow ring, so back-references can copy earlier
 * output. Headers, tables and symbols all share one LSB-first BitReader, and a match cut short by
 * the caller's count is finished on the next Read.
 */
using System;
using System.IO;

namespace Compression
{
	internal sealed class Inflater
	{
		/// <summary>
		/// Copies until Read returns 0, which here happens only after the final block is exhausted.
		/// </summary>
		public static void CopyStream(Stream input, Stream output)
		{
			byte[] buffer = new byte[4096];
			Inflater.InflateStream stream = new Inflater.InflateStream(input);
			int read;
			while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
			{
				output.Write(buffer, 0, read);
			}
		}

		/// <summary>
		/// InflateStream is not a Stream subclass. Its fields carry state between Read calls, so a
		/// block, a stored run or a match can span several caller buffers.
		/// </summary>
		public sealed class InflateStream
		{
			private Inflater.BitReader reader;
			private BlockCodeSet codes;
			/// <summary>
			/// Set from the header's first bit. Once it is true, the next header request ends the
			/// stream instead of reading more bits.
			/// </summary>
			private bool isFinalBlock;
			/// <summary>
			/// Bytes still to copy verbatim from the current type 5 block.
			/// </summary>
			private int storedRemaining;
			private bool finished;
			/// <summary>
			/// Bytes of the current match not yet emitted because the caller's buffer filled up.
			/// </summary>
			private int copyRemaining;
			/// <summary>
			/// Set when symbol 256 is decoded. Stored blocks set it at once, so the symbol loop is
			/// skipped for them.
			/// </summary>
			private bool endOfBlock;
			/// <summary>
			/// Ring of recent output; its size caps the largest accepted copy distance.
			/// </summary>
			private Inflater.OutputWindow window = new Inflater.OutputWindow(32769);
			/// <summary>
			/// -1 means no block is active, so Read must fetch a header first.
			/// </summary>
			private int blockType = -1;
			private int copyDistance = -1;

			public InflateStream(Stream input)
			{
				reader = new Inflater.BitReader(input);
			}

			public int Read(byte[] buffer, int offset, int count)
			{
				if (count == 0 || finished)
				{
					return 0;
				}
				int total = 0;
				while (total < count)
				{
					// ReadBlockHeader returns false only when the previous block was final, and
					// that is how the stream ends.
					while (blockType < 0 && !finished)
					{
						finished = !ReadBlockHeader();
					}
					if (finished)
					{
						break;
					}
					// A zero result means the block has nothing left (its stored bytes are used up
					// or end-of-block was seen). The next pass then reads a new header, so Read
					// returns less than count only at the end of the stream.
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

			private bool ReadBlockHeader()
			{
				if (isFinalBlock)
				{
					return false;
				}
				// The final flag bit comes first, then a 4-bit type; only types 5, 10 and 1
				// configure a block here.
				isFinalBlock = reader.ReadBits(1) > 0;
				blockType = reader.ReadBits(4);
				if (blockType == 5)
				{
					reader.AlignToByte();
					// The 16-bit length is read after byte alignment and XORed with a fixed
					// constant. The raw bytes follow directly in the stream.
					storedRemaining = reader.ReadBits(16) ^ 7232;
					codes = null;
					endOfBlock = true;
				}
				else if (blockType == 10)
				{
					storedRemaining = 0;
					// Type 10 uses a prebuilt code set, while type 1 first reads its code lengths
					// from the stream.
					codes = DeflateTables.asf;
					endOfBlock = false;
				}
				else if (blockType == 1)
				{
					IntPair[] literalLengths;
					IntPair[] distanceLengths;
					ReadDynamicTables(reader, out literalLengths, out distanceLengths);
					storedRemaining = 0;
					codes = DeflateTables.asl(literalLengths, distanceLengths);
					endOfBlock = false;
				}
				return true;
			}

			private int ReadBlockData(byte[] buffer, int offset, int count)
			{
				int start = offset;
				if (blockType == 5)
				{
					// Stored bytes go straight into the caller's buffer and are mirrored into the
					// window, so matches in later blocks can refer to them.
					if (storedRemaining > 0)
					{
						int length = System.Math.Min(count, storedRemaining);
						reader.ReadBytes(buffer, offset, length);
						window.WriteBytes(buffer, offset, length);
						storedRemaining -= length;
						count -= length;
						offset += length;
					}
				}
				else if (!endOfBlock)
				{
					// Finishes a match left over from the previous call before decoding new
					// symbols.
					if (copyRemaining > 0)
					{
						CopyMatch(buffer, ref offset, ref count);
					}
					while (count > 0)
					{
						int symbol = DecodeSymbol(reader, codes.atc);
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
							// The distance must lie within both the ring size and the bytes
							// written so far. For example, after 10 decoded bytes a distance of 11
							// is rejected.
							int length = DecodeLength(reader, symbol);
							int distance = DecodeDistance(reader, codes.atd);
							if (distance <= 0 || distance > window.windowSize || distance > window.totalWritten)
							{
								throw new InvalidDataException("Invalid copy distance in compressed stream.");
							}
							copyDistance = distance;
							copyRemaining = length;
							CopyMatch(buffer, ref offset, ref count);
						}
					}
				}
				return offset - start;
			}

			/// <summary>
			/// Emits up to count bytes of the pending match. When the distance is shorter than the
			/// length, the source overlaps its own output, so only distance bytes are fetched and
			/// then repeated. With distance 2 and length 5 over "ab", it writes ab, ab, then a,
			/// giving ababa. A match split across calls is fetched again later at the same
			/// distance.
			/// </summary>
			private void CopyMatch(byte[] buffer, ref int offset, ref int count)
			{
				int length = System.Math.Min(copyRemaining, count);
				byte[] data = window.GetRecentBytes(copyDistance, System.Math.Min(length, copyDistance));
				count -= length;
				copyRemaining -= length;
				while (length > data.Length)
				{
					System.Array.Copy(data, 0, buffer, offset, data.Length);
					offset += data.Length;
					length -= data.Length;
					window.WriteBytes(data, 0, data.Length);
				}
				System.Array.Copy(data, 0, buffer, offset, length);
				offset += length;
				window.WriteBytes(data, 0, length);
			}

			/// <summary>
			/// Decodes and discards output; returns false if the stream ended before count bytes
			/// were produced.
			/// </summary>
			public bool SkipBytes(int count)
			{
				byte[] buffer = new byte[1024];
				int read;
				while (count > 0 && (read = this.Read(buffer, 0, System.Math.Min(1024, count))) > 0)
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
				do
				{
				} while (this.Read(buffer, 0, 1024) > 0);
			}

			/// <summary>
			/// Moves to atb on a 1 bit and to ata on a 0 bit until reaching a node whose asy is
			/// set, then returns its asz. Reaching null means the bits match no code.
			/// </summary>
			private static int DecodeSymbol(Inflater.BitReader reader, HuffmanNode node)
			{
				while (node != null && !node.asy)
				{
					node = reader.ReadBits(1) > 0 ? node.atb : node.ata;
				}
				if (node == null)
				{
					throw new InvalidDataException("Invalid code in compressed stream.");
				}
				return node.asz;
			}

			/// <summary>
			/// The base and extra-bit count come from DeflateTables for the length symbol, and any
			/// extra bits are added to the base.
			/// </summary>
			private static int DecodeLength(Inflater.BitReader reader, int symbol)
			{
				int baseValue;
				int extraBits;
				DeflateTables.asl(symbol, out baseValue, out extraBits);
				if (extraBits > 0)
				{
					return baseValue + reader.ReadBits(extraBits);
				}
				return baseValue;
			}

			private static int DecodeDistance(Inflater.BitReader reader, HuffmanNode node)
			{
				int code = DecodeSymbol(reader, node);
				int baseValue = DeflateTables.asj[code];
				int extraBits = DeflateTables.ask[code];
				if (extraBits > 0)
				{
					return baseValue + reader.ReadBits(extraBits);
				}
				return baseValue;
			}

			/// <summary>
			/// The header gives 257-288 literal lengths, 1-32 distance lengths and 4-19 code-length
			/// entries. The code-length entries are 3-bit values placed in the order of
			/// DeflateTables.asg, and any not sent stay 0. Both length sets are decoded as one run
			/// before the split, so a repeat can cross from literal lengths into distance lengths.
			/// </summary>
			private void ReadDynamicTables(Inflater.BitReader reader, out IntPair[] literalLengths, out IntPair[] distanceLengths)
			{
				int literalCount = reader.ReadBits(5) + 257;
				int distanceCount = reader.ReadBits(5) + 1;
				int codeLengthCount = reader.ReadBits(4) + 4;
				int[] order = DeflateTables.asg;
				int[] codeLengths = new int[19];
				for (int i = 0; i < codeLengthCount; i++)
				{
					codeLengths[order[i]] = reader.ReadBits(3);
				}
				HuffmanNode codeLengthTree = DeflateTables.ctp(DeflateTables.asl(codeLengths));
				int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);
				literalLengths = new IntPair[literalCount];
				for (int i = 0; i < literalCount; i++)
				{
					literalLengths[i].Second = lengths[i];
				}
				DeflateTables.asl(literalLengths);
				distanceLengths = new IntPair[distanceCount];
				for (int i = 0; i < distanceCount; i++)
				{
					distanceLengths[i].Second = lengths[i + literalCount];
				}
				DeflateTables.asl(distanceLengths);
			}

			/// <summary>
			/// Symbols 0-15 are lengths. Symbol 16 repeats the previous length 3-6 times, while 17
			/// and 18 leave 3-10 and 11-138 entries at zero by skipping them. Index moves by
			/// repeat-1 because the shared index++ adds the last step. For example, at index 4,
			/// symbol 17 with extra bits 2 leaves entries 4-8 at zero and moves to 9.
			/// </summary>
			private static int[] ReadCodeLengths(Inflater.BitReader reader, HuffmanNode node, int count)
			{
				int[] lengths = new int[count];
				int index = 0;
				while (index < count)
				{
					int symbol = DecodeSymbol(reader, node);
					if (symbol < 16)
					{
						lengths[index] = symbol;
					}
					else if (symbol == 16)
					{
						int repeat = reader.ReadBits(2) + 3;
						// Symbol 16 needs a previous length, and no repeat may run past count.
						if (index == 0 || index + repeat > count)
						{
							throw new InvalidDataException("Invalid code length repeat in compressed stream.");
						}
						for (int i = 0; i < repeat; i++)
						{
							lengths[index + i] = lengths[index - 1];
						}
						index += repeat - 1;
					}
					else if (symbol == 17)
					{
						int repeat = reader.ReadBits(3) + 3;
						if (index + repeat > count)
						{
							throw new InvalidDataException("Invalid code length repeat in compressed stream.");
						}
						index += repeat - 1;
					}
					else if (symbol == 18)
					{
						int repeat = reader.ReadBits(7) + 11;
						if (index + repeat > count)
						{
							throw new InvalidDataException("Invalid code length repeat in compressed stream.");
						}
						index += repeat - 1;
					}
					index++;
				}
				return lengths;
			}
		}

		/// <summary>
		/// Bits are taken least significant first. bitBuffer holds the fetched bits, bitOffset
		/// marks the next unread bit and bitCount says how many bits are valid.
		/// </summary>
		private sealed class BitReader
		{
			private uint bitBuffer;
			private int bitOffset;
			private int bitCount;
			private Stream stream;
			/// <summary>
			/// Running count of bits consumed, including bits skipped by alignment and whole bytes
			/// read.
			/// </summary>
			internal long bitPosition;

			internal BitReader(Stream input)
			{
				stream = input;
			}

			internal int ReadBits(int count)
			{
				bitPosition += count;
				// Whole bytes are fetched only as needed. Reading 3 bits from an empty buffer
				// loads one byte, returns its low 3 bits and leaves bitOffset at 3.
				int needed = count - (bitCount - bitOffset);
				while (needed > 0)
				{
					bitBuffer = bitBuffer | checked((uint)stream.ReadByte()) << bitCount;
					bitCount += 8;
					needed -= 8;
				}
				int result = (int)(bitBuffer >> bitOffset & (uint)((1 << count) - 1));
				bitOffset += count;
				if (bitCount == bitOffset)
				{
					bitCount = bitOffset = 0;
					bitBuffer = 0u;
					return result;
				}
				// After a full byte is consumed, the buffer shifts down so the offset stays below
				// 8.
				if (bitOffset >= 8)
				{
					bitBuffer >>= bitOffset;
					bitCount -= bitOffset;
					bitOffset = 0;
				}
				return result;
			}

			/// <summary>
			/// Drops the unread bits so the next read starts on a byte boundary. ReadBytes depends
			/// on this because it reads the stream directly.
			/// </summary>
			internal void AlignToByte()
			{
				if (bitCount != bitOffset)
				{
					bitPosition += bitCount - bitOffset;
				}
				bitCount = bitOffset = 0;
				bitBuffer = 0u;
			}

			internal void ReadBytes(byte[] buffer, int offset, int count)
			{
				int total = 0;
				// A short read from the stream is retried until count bytes have arrived; the end
				// of input throws instead of leaving stale bytes.
				while (total < count)
				{
					int read = stream.Read(buffer, offset + total, count - total);
					if (read <= 0)
					{
						throw new EndOfStreamException("Unexpected end of compressed stream.");
					}
					total += read;
				}
				bitPosition += total << 3;
			}
		}

		/// <summary>
		/// Circular history of output. position is the next slot to write, and totalWritten counts
		/// every byte, which limits distances before the ring fills.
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
				totalWritten += 1L;
			}

			internal void WriteBytes(byte[] data, int offset, int count)
			{
				totalWritten += count;
				// A chunk at least as long as the ring keeps only its last windowSize bytes.
				if (count >= windowSize)
				{
					Array.Copy(data, offset + count - windowSize, buffer, 0, windowSize);
					position = 0;
					return;
				}
				// A write that wraps splits in two. With windowSize 10, position 8 and 5 bytes, 2
				// bytes go to slots 8-9 and 3 to slots 0-2, leaving position at 3.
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
			/// Returns bytes starting distance back from position; CopyMatch keeps length at or
			/// below distance. A start before slot 0 wraps: with windowSize 10, position 3,
			/// distance 5 and length 4, it takes slots 8-9 then 0-1.
			/// </summary>
			internal byte[] GetRecentBytes(int distance, int length)
			{
				byte[] result = new byte[length];
				if (position >= distance)
				{
					Array.Copy(buffer, position - distance, result, 0, length);
					return result;
				}
				int first = distance - position;
				if (first < length)
				{
					Array.Copy(buffer, windowSize - first, result, 0, first);
					Array.Copy(buffer, 0, result, first, length - first);
					return result;
				}
				Array.Copy(buffer, windowSize - first, result, 0, length);
				return result;
			}
		}
	}
}
