/// <summary>
/// Pairs two integers; the decoder stores each symbol's code length in Code.
/// </summary>
internal struct HuffmanEntry {
	public int Length;

	public int Code;
}
