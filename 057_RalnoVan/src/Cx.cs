/// <summary>
/// One Huffman code: its bit pattern and its bit length, 0 when unused.
/// </summary>
internal struct CodeEntry
{
    public int Code;
    public int Length;
}

internal struct PendingEntry
{
    public int Index;
    public object Payload;
}

/// <summary>
/// A span given by Start and End.
/// </summary>
internal struct IndexRange
{
    public int Start;

    public int End;
}
