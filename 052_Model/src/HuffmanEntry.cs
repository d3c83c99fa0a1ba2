/// <summary>
/// Pairs a code value with its length in bits, stored in Bits.
/// </summary>
internal struct HuffmanEntry
{
  public int Code;
  public int Bits;
}
