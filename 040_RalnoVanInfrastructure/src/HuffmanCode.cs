/// <summary>
/// A code length paired with the value that AssignCodes fills in for it.
/// </summary>
internal struct HuffmanCode {

    public int Symbol;

    public int Bits;

}
