internal struct CodeEntry
{
	public int Code;
	public int Length;
}
