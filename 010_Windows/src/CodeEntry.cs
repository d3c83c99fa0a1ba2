/// <summary>
/// Code length and code bits for one symbol.
/// </summary>
internal struct CodeEntry
{
    public int Length;
    public int Value;
}
