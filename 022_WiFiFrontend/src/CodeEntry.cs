/// <summary>
/// Holds one symbol's Huffman code value together with its bit length.
/// </summary>
internal struct CodeEntry
{
    public int Code;
    public int Length;
}
