/*
 * Decompresses a bit-packed, block-structured stream of literals and back-references into a byte
 * stream. CopyStream pulls output from an Inflater until it returns 0. The Inflater reads one
 * block header, then decodes that block's data over as many Read calls as needed. A BitReader
 * feeds it bits least-significant first. An OutputWindow keeps recent output in a ring so
 * back-references can be resolved across calls.
 */
using System;
using System.IO;

internal sealed class DeflateDecoder {
	/// <summary>
	/// Copies until Read returns 0, which happens only once the final block is used up; output is
	/// neither flushed nor closed here.
	/// </summary>
	public static void CopyStream(Stream input, Stream output) {
		byte[] buffer = new byte[81920];
		DeflateDecoder.Inflater inflater = new DeflateDecoder.Inflater(input);
		while (true) {
			int read = inflater.Read(buffer, 0, buffer.Length);
			if (read <= 0) {
				break;
			}
			output.Write(buffer, 0, read);
		}
	}

	/// <summary>
	/// Decoding state (block type, pending match, window) lives in fields, so a match or stored
	/// block may span several Read calls.
	/// </summary>
	public sealed class Inflater {
		public Inflater(Stream input) {
			this.reader = new DeflateDecoder.BitReader(input);
		}

		/// <summary>
		/// Fills up to count bytes. A header is read whenever blockType is -1, and a block whose
		/// data gives 0 bytes is treated as ended.
		/// </summary>
		public int Read(byte[] buffer, int offset, int count) {
			if (count == 0 || this.finished) {
				return 0;
			}
			int total = 0;
			while (total < count) {
				while (this.blockType < 0 && !this.finished) {
					this.finished = !this.ReadBlockHeader();
				}
				if (this.finished) {
					break;
				}
				int read = this.ReadBlockData(buffer, offset + total, count - total);
				if (read > 0) {
					total += read;
				} else {
					// A return of 0 means the current block is used up, so the next pass reads a
					// new header.
					this.blockType = -1;
				}
			}
			return total;
		}

		private bool ReadBlockHeader() {
			// A false return here is what sets finished in Read.
			if (this.isFinalBlock) {
				return false;
			}
			this.blockStartBits = this.reader.BitsRead;
			this.isFinalBlock = this.reader.ReadBits(1) > 0;
			this.blockType = this.reader.ReadBits(4);
			// Stored block: after byte alignment, the length is a 16-bit field XORed with a
			// constant. endOfBlock is set so ReadBlockData skips the symbol branch.
			if (this.blockType == 6) {
				this.reader.AlignToByte();
				this.storedRemaining = this.reader.ReadBits(16) ^ 48991;
				this.tables = null;
				this.endOfBlock = true;
			} else if (this.blockType == 1) {
				this.storedRemaining = 0;
				this.tables = DeflateTables.wq;
				this.endOfBlock = false;
			} else if (this.blockType == 2) {
				HuffmanEntry[] literalCodes;
				HuffmanEntry[] distanceCodes;
				this.ReadDynamicTables(this.reader, out literalCodes, out distanceCodes);
				this.storedRemaining = 0;
				this.tables = DeflateTables.ww(literalCodes, distanceCodes);
				this.endOfBlock = false;
			}
			this.blockEndBits = this.reader.BitsRead;
			return true;
		}

		/// <summary>
		/// Returns the number of bytes written to buffer; 0 means the block has nothing left.
		/// </summary>
		private int ReadBlockData(byte[] buffer, int offset, int count) {
			int start = offset;
			if (this.blockType == 6) {
				if (this.storedRemaining > 0) {
					int length = Math.Min(count, this.storedRemaining);
					this.reader.ReadBytes(buffer, offset, length);
					this.window.WriteBytes(buffer, offset, length);
					this.storedRemaining -= length;
					offset += length;
				}
			} else if (!this.endOfBlock) {
				// Finishes a match that a previous call cut short because the buffer was full.
				if (this.pendingLength > 0) {
					this.CopyPending(buffer, ref offset, ref count);
				}
				if (count > 0) {
					do {
						int symbol = DecodeSymbol(this.reader, this.tables.xm);
						this.endOfBlock = symbol == 256;
						if (this.endOfBlock) {
							break;
						}
						if (symbol < 256) {
							buffer[offset++] = (byte)symbol;
							this.window.WriteByte((byte)symbol);
							count--;
							continue;
						}
						if (symbol <= 285) {
							int length = DecodeLength(this.reader, symbol);
							int matchDistance = DecodeDistance(this.reader, this.tables.xn);
							// The distance must fit in the window and point no further back than
							// the bytes written so far.
							if (matchDistance < 1 || matchDistance > this.window.WindowSize || matchDistance > this.window.TotalWritten) {
								throw new InvalidDataException("Invalid back-reference distance.");
							}
							this.distance = matchDistance;
							this.pendingLength = length;
							this.CopyPending(buffer, ref offset, ref count);
						}
					} while (count > 0);
				}
			}
			this.blockEndBits = this.reader.BitsRead;
			return offset - start;
		}

		/// <summary>
		/// Copies min(pendingLength, count) bytes and keeps the rest for the next call. With
		/// distance 1 and length 4, history is 1 byte. The loop copies it three times, then the
		/// final copy writes the fourth, so runs can overlap their own output.
		/// </summary>
		private void CopyPending(byte[] buffer, ref int offset, ref int count) {
			int length = Math.Min(this.pendingLength, count);
			byte[] history = this.window.CopyHistory(this.distance, Math.Min(length, this.distance));
			count = count - length;
			this.pendingLength -= length;
			while (length > history.Length) {
				Array.Copy(history, 0, buffer, offset, history.Length);
				offset = offset + history.Length;
				length -= history.Length;
				this.window.WriteBytes(history, 0, history.Length);
			}
			Array.Copy(history, 0, buffer, offset, length);
			offset = offset + length;
			this.window.WriteBytes(history, 0, length);
		}

		/// <summary>
		/// Returns true only if all count bytes were decoded before the data ran out.
		/// </summary>
		public bool SkipBytes(int count) {
			byte[] buffer = new byte[1024];
			int read;
			while (count > 0 && (read = this.Read(buffer, 0, Math.Min(1024, count))) > 0) {
				count -= read;
			}
			return count <= 0;
		}

		public void Drain() {
			byte[] buffer = new byte[1024];
			do {
			} while (this.Read(buffer, 0, 1024) > 0);
		}

		/// <summary>
		/// Walks from the root, taking xl on a 1 bit and xk on a 0 bit, until a node with xi set;
		/// its xj is the symbol.
		/// </summary>
		private static int DecodeSymbol(DeflateDecoder.BitReader reader, HuffmanNode node) {
			while (node != null && !node.xi) {
				node = reader.ReadBits(1) > 0 ? node.xl : node.xk;
			}
			return node.xj;
		}

		private static int DecodeLength(DeflateDecoder.BitReader reader, int symbol) {
			int length;
			int extraBits;
			// The table gives the base length and how many extra bits follow, which are added to
			// the base.
			DeflateTables.ww(symbol, out length, out extraBits);
			if (extraBits > 0) {
				return length + reader.ReadBits(extraBits);
			}
			return length;
		}

		private static int DecodeDistance(DeflateDecoder.BitReader reader, HuffmanNode tree) {
			int symbol = DecodeSymbol(reader, tree);
			int distance = DeflateTables.wu[symbol];
			int extraBits = DeflateTables.wv[symbol];
			if (extraBits <= 0) {
				return distance;
			}
			int extra = reader.ReadBits(extraBits);
			return distance + extra;
		}

		/// <summary>
		/// Header counts: 5 bits + 257 literal codes, 5 bits + 1 distance codes, 4 bits + 4
		/// code-length lengths, stored in the order given by wr. Unlisted entries stay 0.
		/// </summary>
		private void ReadDynamicTables(DeflateDecoder.BitReader reader, out HuffmanEntry[] literalCodes, out HuffmanEntry[] distanceCodes) {
			int literalCount = reader.ReadBits(5) + 257;
			int distanceCount = reader.ReadBits(5) + 1;
			int codeLengthCount = reader.ReadBits(4) + 4;
			int[] order = DeflateTables.wr;
			int[] codeLengthLengths = new int[19];
			for (int i = 0; i < codeLengthCount; i++) {
				codeLengthLengths[order[i]] = reader.ReadBits(3);
			}
			HuffmanNode codeLengthTree = DeflateTables.axr(DeflateTables.ww(codeLengthLengths));
			// One run of lengths covers both alphabets, so repeats can cross from literal lengths
			// into distance lengths.
			int[] lengths = ReadCodeLengths(reader, codeLengthTree, literalCount + distanceCount);
			literalCodes = new HuffmanEntry[literalCount];
			for (int i = 0; i < literalCount; i++) {
				literalCodes[i].Code = lengths[i];
			}
			DeflateTables.ww(literalCodes);
			distanceCodes = new HuffmanEntry[distanceCount];
			for (int i = 0; i < distanceCount; i++) {
				distanceCodes[i].Code = lengths[i + literalCount];
			}
			DeflateTables.ww(distanceCodes);
		}

		/// <summary>
		/// Symbols 0-15 are literal lengths. 16 repeats the previous length 3-6 times, 17 skips
		/// 3-10 zeros and 18 skips 11-138 zeros. The array starts at zero, so skipping is enough.
		/// </summary>
		private static int[] ReadCodeLengths(DeflateDecoder.BitReader reader, HuffmanNode tree, int count) {
			int[] lengths = new int[count];
			int index = 0;
			while (index < count) {
				int symbol = DecodeSymbol(reader, tree);
				if (symbol < 16) {
					lengths[index] = symbol;
				} else if (symbol == 16) {
					int repeat = reader.ReadBits(2) + 3;
					if (index == 0 || index + repeat > count) {
						throw new InvalidDataException("Invalid code length repeat.");
					}
					for (int i = 0; i < repeat; i++) {
						lengths[index + i] = lengths[index - 1];
					}
					// Minus one because the index++ below also advances.
					index += repeat - 1;
				} else if (symbol == 17) {
					int zeros = reader.ReadBits(3) + 3;
					index += zeros - 1;
				} else if (symbol == 18) {
					int zeros = reader.ReadBits(7) + 11;
					index += zeros - 1;
				}
				index++;
			}
			return lengths;
		}

		private DeflateDecoder.BitReader reader;

		private CodeTables tables;

		private bool isFinalBlock;

		private int storedRemaining;

		private long blockStartBits;

		private long blockEndBits;

		private bool finished;

		private int pendingLength;

		private bool endOfBlock;

		/// <summary>
		/// Ring buffer of recent output that back-references read from.
		/// </summary>
		private DeflateDecoder.OutputWindow window = new DeflateDecoder.OutputWindow(32769);

		/// <summary>
		/// -1 means no block is active and a header must be read next.
		/// </summary>
		private int blockType = -1;

		private int distance = -1;
	}

	private sealed class BitReader {
		internal BitReader(Stream input) {
			this.stream = input;
		}

		/// <summary>
		/// Fetches whole bytes as needed, least-significant bit first. From empty, ReadBits(3)
		/// loads one byte and leaves bitPosition 3. A following ReadBits(7) needs 2 more bits, so
		/// it loads a second byte and returns bits 3-9. bitPosition reaches 10, so both fields drop
		/// by 10, leaving 6 available at position 0.
		/// </summary>
		internal int ReadBits(int count) {
			this.BitsRead += count;
			for (int needed = count - (this.bitsAvailable - this.bitPosition); needed > 0; needed -= 8) {
				// At end of stream ReadByte gives -1, and the checked cast throws
				// OverflowException.
				this.bits |= checked((uint)this.stream.ReadByte()) << this.bitsAvailable;
				this.bitsAvailable += 8;
			}
			int value = (int)(this.bits >> this.bitPosition) & ((1 << count) - 1);
			this.bitPosition += count;
			if (this.bitsAvailable == this.bitPosition) {
				this.bitsAvailable = this.bitPosition = 0;
				this.bits = 0u;
				return value;
			}
			if (this.bitPosition >= 8) {
				this.bits >>= this.bitPosition;
				this.bitsAvailable -= this.bitPosition;
				this.bitPosition = 0;
			}
			return value;
		}

		/// <summary>
		/// Drops the rest of the current byte and counts those bits in BitsRead.
		/// </summary>
		internal void AlignToByte() {
			if (this.bitsAvailable != this.bitPosition) {
				this.BitsRead += this.bitsAvailable - this.bitPosition;
			}
			this.bitsAvailable = this.bitPosition = 0;
			this.bits = 0u;
		}

		internal void ReadBytes(byte[] buffer, int offset, int count) {
			// Reads again until count bytes arrive, since one read can return fewer than asked.
			while (count > 0) {
				int read = this.stream.Read(buffer, offset, count);
				if (read <= 0) {
					throw new EndOfStreamException("Stream ended inside a stored block.");
				}
				this.BitsRead += read << 3;
				offset += read;
				count -= read;
			}
		}

		private uint bits;

		private int bitPosition;

		private int bitsAvailable;

		private Stream stream;

		/// <summary>
		/// Running count of bits consumed, including skipped alignment bits and stored bytes.
		/// </summary>
		internal long BitsRead;
	}

	private sealed class OutputWindow {
		internal OutputWindow(int size) {
			this.WindowSize = size;
			this.buffer = new byte[size];
		}

		internal void WriteByte(byte value) {
			this.buffer[this.position++] = value;
			if (this.position >= this.WindowSize) {
				this.position = 0;
			}
			this.TotalWritten++;
		}

		/// <summary>
		/// With WindowSize 10, position 8 and count 5, two bytes go to the end, three wrap to the
		/// front, and position becomes 3. A count of WindowSize or more keeps only the last
		/// WindowSize bytes.
		/// </summary>
		internal void WriteBytes(byte[] data, int offset, int count) {
			this.TotalWritten += count;
			if (count >= this.WindowSize) {
				Array.Copy(data, offset + count - this.WindowSize, this.buffer, 0, this.WindowSize);
				this.position = 0;
				return;
			}
			if (this.position + count > this.WindowSize) {
				int tail = this.WindowSize - this.position;
				int wrapped = this.position + count - this.WindowSize;
				Array.Copy(data, offset, this.buffer, this.position, tail);
				Array.Copy(data, offset + tail, this.buffer, 0, wrapped);
				this.position = wrapped;
				return;
			}
			Array.Copy(data, offset, this.buffer, this.position, count);
			this.position += count;
			if (this.position == this.WindowSize) {
				this.position = 0;
			}
		}

		/// <summary>
		/// Reads count bytes starting distance back. With position 2, distance 5 and count 4, tail
		/// is 3: three bytes come from the buffer's end and one from index 0.
		/// </summary>
		internal byte[] CopyHistory(int distance, int count) {
			byte[] result = new byte[count];
			if (this.position >= distance) {
				Array.Copy(this.buffer, this.position - distance, result, 0, count);
				return result;
			}
			int tail = distance - this.position;
			if (tail >= count) {
				Array.Copy(this.buffer, this.WindowSize - tail, result, 0, count);
			} else {
				Array.Copy(this.buffer, this.WindowSize - tail, result, 0, tail);
				Array.Copy(this.buffer, 0, result, tail, count - tail);
			}
			return result;
		}

		private byte[] buffer;

		private int position;

		internal int WindowSize;

		internal long TotalWritten;
	}
}
