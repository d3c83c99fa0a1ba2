/// <summary>
/// Wrapper with rank 5 whose text appends " ." to the inner text.
/// </summary>
internal sealed class OptionalNode : DelegatingNode
{
	public override int Rank => 5;

	public override bool IsOptional => true;

	public OptionalNode(TypeNode inner)
		: base(inner)
	{
	}

	public override string Text => Inner?.Text + " .";
}
