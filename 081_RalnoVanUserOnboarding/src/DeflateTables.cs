/*
 * Holds the deflate tables and builds Huffman codes and decoding trees from them. The static
 * constructor fills the length and distance base and extra-bit tables and the fixed code infos,
 * then builds FixedTrees from those infos. A code info is a Point with the code in X and its bit
 * length in Y. ToCodeInfos and AssignCanonicalCodes turn bit lengths into canonical codes, and
 * BuildTree walks those codes bit by bit into a tree of nodes. CodeLengthBuilder picks
 * length-limited bit lengths from frequencies, and RunLengthEncode packs a list of bit lengths
 * with the repeat codes 16, 17 and 18.
 */
using System;
using System.Drawing;

/// <summary>
/// Static tables and helpers used to build and look up deflate Huffman codes.
/// </summary>
internal sealed class DeflateTables
{
    // fixed literal/length codes (code in X, bit length in Y)
    internal static Point[] FixedLiteralInfo;

    // fixed distance codes (code in X, bit length in Y)
    internal static Point[] FixedDistanceInfo;

    // decoding trees built from the fixed codes
    internal static HuffmanTrees FixedTrees;

    // order in which the code length code lengths are stored
    internal static readonly int[] CodeLengthOrder;

    // first length of each length symbol (257..285)
    internal static readonly int[] LengthBases;

    // extra bits of each length symbol
    internal static readonly int[] LengthExtraBits;

    // first distance of each distance symbol
    internal static readonly int[] DistanceBases;

    // extra bits of each distance symbol
    internal static readonly int[] DistanceExtraBits;

    /// <summary>
    /// The fixed trees are built last because they are derived from FixedLiteralInfo and
    /// FixedDistanceInfo; built earlier, every entry would still have length zero and BuildTree
    /// would skip them all.
    /// </summary>
    static DeflateTables()
    {
        FixedLiteralInfo = new Point[288];
        FixedDistanceInfo = new Point[32];

        // Position i names the code length symbol whose length is stored i-th, so the first stored
        // length belongs to symbol 16.
        CodeLengthOrder = new int[] { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

        // Symbol 257 starts at 3 and symbol 285 is exactly 258, which gets its own symbol and
        // needs no extra bits.
        LengthBases = new int[]
        {
            3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 23, 27, 31,
            35, 43, 51, 59, 67, 83, 99, 115, 131, 163, 195, 227, 258
        };

        // Indices 0..7 (lengths 3..10) and index 28 (length 258) keep zero extra bits, and the
        // loop gives 8..11 one bit up to 24..27 five bits, so symbol 265 (base 11) covers 11..12.
        LengthExtraBits = new int[29];
        int lengthBits = 0;
        for (int index = 8; index < 28; index++)
        {
            // every fourth symbol gets one more extra bit
            if (index % 4 == 0)
            {
                lengthBits++;
            }
            LengthExtraBits[index] = lengthBits;
        }

        DistanceBases = new int[]
        {
            1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193,
            257, 385, 513, 769, 1025, 1537, 2049, 3073, 4097, 6145, 8193, 12289, 16385, 24577
        };

        // Indices 0..3 stay at zero, and from 4 on each pair shares a count, 4..5 getting 1 up to
        // 28..29 getting 13, so symbol 29 (base 24577) covers 24577..32768.
        DistanceExtraBits = new int[30];
        int distanceBits = 0;
        for (int index = 4; index < 30; index++)
        {
            // every second symbol gets one more extra bit
            if (index % 2 == 0)
            {
                distanceBits++;
            }
            DistanceExtraBits[index] = distanceBits;
        }

        // Literals 0..143 take 8-bit codes starting at 48, so literal 0 is 00110000 and literal
        // 143 is 10111111.
        for (int index = 0; index <= 143; index++)
        {
            FixedLiteralInfo[index].X = 48 + index;
            FixedLiteralInfo[index].Y = 8;
        }
        for (int index = 144; index <= 255; index++)
        {
            FixedLiteralInfo[index].X = 400 + index - 144;
            FixedLiteralInfo[index].Y = 9;
        }
        // Symbols 256..279 take the 7-bit codes 0..23, so symbol 256 is seven zero bits.
        for (int index = 256; index <= 279; index++)
        {
            FixedLiteralInfo[index].X = index - 256;
            FixedLiteralInfo[index].Y = 7;
        }
        // These 8-bit codes 192..199 follow the block 48..191 used by literals 0..143.
        for (int index = 280; index <= 287; index++)
        {
            FixedLiteralInfo[index].X = 192 + index - 280;
            FixedLiteralInfo[index].Y = 8;
        }

        // Every distance code is the 5-bit symbol number itself, including 30 and 31, which have
        // no entry in DistanceBases.
        for (int index = 0; index <= 31; index++)
        {
            FixedDistanceInfo[index].X = index;
            FixedDistanceInfo[index].Y = 5;
        }

        FixedTrees = BuildTrees(FixedLiteralInfo, FixedDistanceInfo);
    }

    /// <summary>
    /// Sum of the products of the matching elements of both arrays.
    /// </summary>
    internal static int DotProduct(int[] values, int[] weights)
    {
        int sum = 0;
        // Only values.Length pairs are summed, so weights must be at least as long as values.
        for (int index = 0; index < values.Length; index++)
        {
            sum += values[index] * weights[index];
        }
        return sum;
    }

    /// <summary>
    /// Number of bits the given frequencies take with the fixed codes.
    /// </summary>
    internal static int WeightedSum(int[] literalFrequencies, int[] distanceFrequencies)
    {
        // Only code bits are counted, not the extra bits of length and distance symbols, and the
        // arrays may be shorter than 288 and 32 but not longer.
        int sum = 0;
        for (int index = 0; index < literalFrequencies.Length; index++)
        {
            sum += literalFrequencies[index] * FixedLiteralInfo[index].Y;
        }
        for (int index = 0; index < distanceFrequencies.Length; index++)
        {
            sum += distanceFrequencies[index] * FixedDistanceInfo[index].Y;
        }
        return sum;
    }

    /// <summary>
    /// Turns code lengths into code infos with canonical codes.
    /// </summary>
    internal static Point[] ToCodeInfos(int[] codeLengths)
    {
        // Zero-length entries keep code 0, because AssignCanonicalCodes only sets X where Y is
        // nonzero.
        Point[] infos = new Point[codeLengths.Length];
        for (int index = 0; index < codeLengths.Length; index++)
        {
            infos[index].Y = codeLengths[index];
        }
        AssignCanonicalCodes(infos);
        return infos;
    }

    /// <summary>
    /// Gives every entry with a nonzero length its canonical code.
    /// </summary>
    internal static void AssignCanonicalCodes(Point[] infos)
    {
        // Reading infos[0] first means the array must hold at least one entry.
        int maxLength = infos[0].Y;
        for (int index = 1; index < infos.Length; index++)
        {
            if (maxLength < infos[index].Y)
            {
                maxLength = infos[index].Y;
            }
        }

        // number of codes of each length
        int[] lengthCounts = new int[maxLength + 1];
        for (int index = 0; index < infos.Length; index++)
        {
            lengthCounts[infos[index].Y]++;
        }

        // first code of each length
        int[] nextCodes = new int[maxLength + 1];
        int code = 0;
        // Clearing the count of zero-length entries keeps unused symbols from pushing up the first
        // codes.
        lengthCounts[0] = 0;
        for (int length = 1; length <= maxLength; length++)
        {
            // This parses as (code + count) << 1, so each length's first code follows the last
            // code of the shorter length, doubled; lengths {2,1,3,3} give counts 1, 1, 2 and first
            // codes 0, 2, 6.
            code = code + lengthCounts[length - 1] << 1;
            nextCodes[length] = code;
        }

        // Codes of one length are handed out in symbol order, so the example gives symbol 1 code
        // 0, symbol 0 code 10, symbol 2 code 110 and symbol 3 code 111.
        for (int index = 0; index < infos.Length; index++)
        {
            int length = infos[index].Y;
            if (length != 0)
            {
                infos[index].X = nextCodes[length];
                nextCodes[length]++;
            }
        }
    }

    /// <summary>
    /// Builds the literal and distance decoding trees.
    /// </summary>
    internal static HuffmanTrees BuildTrees(Point[] literalInfos, Point[] distanceInfos)
    {
        return new HuffmanTrees { LiteralTree = BuildTree(literalInfos), DistanceTree = BuildTree(distanceInfos) };
    }

    /// <summary>
    /// Builds a decoding tree from the entries that have a code.
    /// </summary>
    internal static TreeNode BuildTree(Point[] infos)
    {
        // Only symbols with a nonzero length enter the tree, each keeping its array position as a
        // ushort symbol.
        TreeEntry[] entries = new TreeEntry[infos.Length];
        int count = 0;
        for (int index = 0; index < infos.Length; index++)
        {
            if (infos[index].Y > 0)
            {
                TreeEntry entry = default(TreeEntry);
                entry.Info = infos[index];
                entry.Index = (ushort)index;
                entries[count++] = entry;
            }
        }
        return BuildNode(entries, count, 0, 0);
    }

    /// <summary>
    /// Each call gets the entries whose top depth bits equal prefix, splits them on the next bit,
    /// most significant first, and recurses with that bit appended to the prefix.
    /// </summary>
    private static TreeNode BuildNode(TreeEntry[] entries, int count, int prefix, int depth)
    {
        TreeEntry[] zeroEntries = new TreeEntry[count];
        TreeEntry[] oneEntries = new TreeEntry[count];
        TreeNode node = new TreeNode();
        node.IsLeaf = false;
        int oneCount = 0;
        int zeroCount = 0;

        for (int index = 0; index < count; index++)
        {
            TreeEntry entry = entries[index];
            // An entry whose length equals the depth and whose code equals the prefix ends at this
            // node, which becomes a leaf for its symbol.
            if (entry.Info.Y == depth && entry.Info.X == prefix)
            {
                // the code ends here
                node.IsLeaf = true;
                node.Symbol = entry.Index;
            }
            else if ((entry.Info.X >> entry.Info.Y - depth - 1 & 1) != 0)
            {
                // Shifting by length - depth - 1 brings the bit just below the prefix to position
                // 0; for literal 144 (code 110010000, 9 bits) at depth 0 the shift is 8 and the
                // bit is 1.
                oneEntries[oneCount++] = entry;
            }
            else
            {
                zeroEntries[zeroCount++] = entry;
            }
        }

        // A leaf returns without children, whatever was collected in the two lists.
        if (node.IsLeaf)
        {
            return node;
        }
        // A child is created only where some code continues, so unused branches stay unset.
        if (zeroCount > 0)
        {
            node.Zero = BuildNode(zeroEntries, zeroCount, prefix << 1, depth + 1);
        }
        if (oneCount > 0)
        {
            node.One = BuildNode(oneEntries, oneCount, prefix << 1 | 1, depth + 1);
        }
        return node;
    }

    /// <summary>
    /// Base length and extra bits of a length symbol.
    /// </summary>
    internal static void GetLengthInfo(int symbol, out int baseLength, out int extraBits)
    {
        // The symbol must lie in 257..285; symbol 269 gives base 19 and 2 extra bits.
        baseLength = LengthBases[symbol - 257];
        extraBits = LengthExtraBits[symbol - 257];
    }

    /// <summary>
    /// Finds the length symbol, the extra value and the extra bits for a match length.
    /// </summary>
    internal static void FindLengthSymbol(int length, out int symbol, out int extraValue, out int extraBits)
    {
        int index = Array.BinarySearch<int>(LengthBases, length);
        if (index < 0)
        {
            // A miss yields the complement of the insertion point, and one less is the largest
            // base not above the length; 20 lies between 19 and 23, giving index 12, symbol 269,
            // extra value 1 and 2 bits, while an exact hit on 258 gives symbol 285 with no extra
            // bits, and a length below 3 would give index -1.
            index = ~index - 1;
        }
        symbol = index + 257;
        extraValue = length - LengthBases[index];
        extraBits = LengthExtraBits[index];
    }

    /// <summary>
    /// Finds the distance symbol, the extra value and the extra bits for a match distance.
    /// </summary>
    internal static void FindDistanceSymbol(int distance, out int symbol, out int extraValue, out int extraBits)
    {
        int index = Array.BinarySearch<int>(DistanceBases, distance);
        if (index < 0)
        {
            // The same lookup as for lengths, with symbols starting at 0: distance 100 lies
            // between 97 and 129, giving symbol 13, extra value 3 and 5 extra bits.
            index = ~index - 1;
        }
        symbol = index;
        extraValue = distance - DistanceBases[index];
        extraBits = DistanceExtraBits[index];
    }

    internal static int[] BuildCodeLengths(int[] frequencies, int maxLength)
    {
        return CodeLengthBuilder.ComputeCodeLengths(frequencies, maxLength);
    }

    internal static int[] BuildLengthLimited(int[] frequencies)
    {
        return CodeLengthBuilder.ComputeCodeLengths(frequencies, 15);
    }

    /// <summary>
    /// Extra bits that follow a code length code.
    /// </summary>
    internal static int GetCodeLengthExtraBits(int code)
    {
        // These widths carry the stored counts RunLengthEncode writes: 0..3 after 16, 0..7 after
        // 17 and 0..127 after 18.
        switch (code)
        {
            case 16:
                return 2;
            case 17:
                return 3;
            case 18:
                return 7;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Run-length encodes code lengths with the repeat codes 16, 17 and 18.
    /// </summary>
    internal static int[] RunLengthEncode(int[] codeLengths, int offset, int count)
    {
        // After each repeat code the writer receives its count minus that code's minimum as a
        // separate value, so the output is a stream of symbols and counts, not packed bits.
        TokenWriter writer = new TokenWriter();
        int index = 0;
        while (index < count)
        {
            if (codeLengths[offset + index] == 0)
            {
                // count the run of zeros
                int zeros = 0;
                // The run counts the current zero and stops at 138, the longest run code 18 can
                // hold.
                do
                {
                    zeros++;
                } while (index + zeros < count && zeros < 138 && codeLengths[offset + index + zeros] == 0);

                // Runs of one or two zeros are written as plain zeros.
                if (zeros < 3)
                {
                    if (zeros >= 1)
                    {
                        writer.Add(0);
                    }
                    if (zeros >= 2)
                    {
                        writer.Add(0);
                    }
                }
                else if (zeros < 11)
                {
                    // Code 17 covers 3..10 zeros, so the stored value 0..7 fits its 3 extra bits.
                    writer.Add(17);
                    writer.Add(zeros - 3);
                }
                else
                {
                    // Code 18 covers 11..138 zeros, storing 0..127 in 7 bits; 12 zeros become 18
                    // followed by 1.
                    writer.Add(18);
                    writer.Add(zeros - 11);
                }
                index += zeros;
            }
            else
            {
                // A nonzero length is written once before any repeat, because code 16 only repeats
                // the previous length.
                int value = codeLengths[offset + index++];
                writer.Add(value);

                // count the repeats of the previous length
                int repeats = 0;
                // At most 6 following copies are counted, the most one code 16 holds.
                while (index + repeats < count && repeats < 6 && codeLengths[offset + index + repeats] == value)
                {
                    repeats++;
                }

                // With fewer than 3 repeats nothing is consumed and the copies come out in later
                // passes, so 5,5,5 stays 5,5,5 while 5,5,5,5,5 becomes 5,16,1.
                if (repeats >= 3)
                {
                    writer.Add(16);
                    writer.Add(repeats - 3);
                    index += repeats;
                }
            }
        }
        return writer.ToArray();
    }

    private sealed class CodeLengthBuilder
    {
        /// <summary>
        /// Computes length limited code lengths for the given frequencies.
        /// </summary>
        internal static int[] ComputeCodeLengths(int[] frequencies, int maxLength)
        {
            // Sorting a copy of the frequencies with the symbol numbers as items records which
            // symbol each sorted frequency belongs to.
            int[] symbols = new int[frequencies.Length];
            int[] sorted = new int[frequencies.Length];
            for (int index = 0; index < symbols.Length; index++)
            {
                symbols[index] = index;
            }
            Array.Copy(frequencies, sorted, frequencies.Length);
            Array.Sort<int, int>(sorted, symbols);

            // skip the unused symbols
            int first = 0;
            // Zero frequencies sort first and are skipped, so their symbols keep length 0 in the
            // result.
            while (first < sorted.Length && sorted[first] == 0)
            {
                first++;
            }

            int[] used = new int[sorted.Length - first];
            Array.Copy(sorted, first, used, 0, used.Length);

            int[] lengths;
            if (used.Length == 0)
            {
                lengths = new int[0];
            }
            else if (used.Length == 1)
            {
                // A lone symbol gets a 1-bit code here; PackageMerge would select count - 1 = 0
                // items and leave it at 0.
                lengths = new int[] { 1 };
            }
            else
            {
                lengths = PackageMerge(used, maxLength);
            }

            int[] result = new int[frequencies.Length];
            for (int index = 0; index < lengths.Length; index++)
            {
                // Lengths come in ascending frequency order, so position index + first in symbols
                // gives each length's original symbol.
                result[symbols[index + first]] = lengths[index];
            }
            return result;
        }

        private static int[] PackageMerge(int[] frequencies, int maxLength)
        {
            int count = frequencies.Length;
            int[][] levels = new int[maxLength][];
            // Level 0 holds the sorted leaves alone; each later level holds that level's merged,
            // sorted items.
            levels[0] = frequencies;

            // Adjacent items are paired in sorted order, and an odd last item is dropped.
            int[] packages = new int[frequencies.Length / 2];
            for (int index = 0; index < packages.Length; index++)
            {
                packages[index] = frequencies[index * 2] + frequencies[index * 2 + 1];
            }

            // Each level merges the previous level's packages with the full leaf list again,
            // giving maxLength levels in all.
            for (int level = 1; level < maxLength; level++)
            {
                int[] merged = MergeSorted(packages, frequencies);
                levels[level] = merged;
                packages = new int[merged.Length / 2];
                for (int index = 0; index < packages.Length; index++)
                {
                    packages[index] = merged[index * 2] + merged[index * 2 + 1];
                }
            }

            int[] lengths = new int[count];
            // Backtracking starts at the top level, where 2(count - 1) items are taken; four
            // symbols need six items.
            int active = count - 1;
            for (int level = maxLength - 1; level >= 0; level--)
            {
                int[] items = levels[level];
                int packageCount = 0;
                int leaf = 0;
                // Each leaf among the first active*2 items adds one to that leaf's length, and
                // each package taken stands for a pair from the level below, whose count sets
                // active there.
                for (int item = 0; item < active * 2; item++)
                {
                    // Leaves are recognized by value against the next unclaimed leaf, which relies
                    // on MergeSorted putting a leaf before an equal package.
                    if (leaf < frequencies.Length && frequencies[leaf] == items[item])
                    {
                        lengths[leaf]++;
                        leaf++;
                    }
                    else
                    {
                        packageCount++;
                    }
                }
                active = packageCount;
            }
            return lengths;
        }

        private static int[] MergeSorted(int[] packages, int[] leaves)
        {
            int[] merged = new int[packages.Length + leaves.Length];
            int packageIndex = 0;
            int leafIndex = 0;
            int mergedIndex = 0;

            while (packageIndex < packages.Length && leafIndex < leaves.Length)
            {
                // Only a strictly smaller package goes first, so on a tie the leaf is taken first.
                if (packages[packageIndex] < leaves[leafIndex])
                {
                    merged[mergedIndex++] = packages[packageIndex++];
                }
                else
                {
                    merged[mergedIndex++] = leaves[leafIndex++];
                }
            }
            while (packageIndex < packages.Length)
            {
                merged[mergedIndex++] = packages[packageIndex++];
            }
            while (leafIndex < leaves.Length)
            {
                merged[mergedIndex++] = leaves[leafIndex++];
            }
            return merged;
        }
    }

    /// <summary>
    /// Pairs a code info with its symbol, so each entry keeps its symbol while it is filtered and
    /// split among nodes.
    /// </summary>
    private struct TreeEntry
    {
        internal Point Info;
        internal ushort Index;
    }
}
