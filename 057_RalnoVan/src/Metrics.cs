/// <summary>
/// Holds offsets, line, column, width and position tied to one target node.
/// </summary>
internal sealed class Metrics
{
	public int StartOffset;

	public int EndOffset;

	public int LineNumber;

	public int ColumnNumber;

	public int Width;

	public TypeNode Target;

	public int Position;
}
