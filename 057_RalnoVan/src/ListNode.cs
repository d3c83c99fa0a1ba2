/// <summary>
/// Wrapper whose text is the inner text followed by its elements' display texts as laid out by
/// FormatChildren; the suffix is cached on first read, so later changes to Elements don't alter it.
/// </summary>
internal sealed class ListNode : DelegatingNode
{
	private string suffix;

	public TypeNode[] Elements;

	public override int Rank => 2;

	public override bool IsList => true;

	public bool HasElements => Elements != null && Elements.Length != 0;

	public ListNode(TypeNode inner)
		: base(inner)
	{
	}

	public override string Text => Inner?.Text + BuildSuffix();

	private string BuildSuffix()
	{
		if (suffix == null)
		{
			suffix = (HasElements ? FormatChildren(Elements) : "");
		}
		return suffix;
	}
}
