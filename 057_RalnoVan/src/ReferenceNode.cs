/// <summary>
/// Wrapper with rank 3 whose text appends a colon to the inner text.
/// </summary>
internal sealed class ReferenceNode : DelegatingNode
{
	public override int Rank => 3;

	public override bool IsReference => true;

	public ReferenceNode(TypeNode inner)
		: base(inner)
	{
	}

	public override string Text => Inner?.Text + ":";
}
