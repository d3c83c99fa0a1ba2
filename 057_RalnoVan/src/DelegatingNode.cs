/*
 * Wraps another type node: text and annotation come from it and annotation writes go to it, so
 * subclasses mainly add a text suffix and a rank.
 */
using System.Diagnostics;

internal abstract class DelegatingNode : TypeNode
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TypeNode inner;

	public TypeNode Inner
	{
		get
		{
			return inner;
		}
		set
		{
			inner = value;
		}
	}

	public override string Text => Inner?.Text;

	public override bool IsWrapper => true;

	public override string DisplayText
	{
		get
		{
			// Unlike the base version this is not cached, so it follows later changes in the
			// wrapped node.
			if (Annotation != null)
			{
				return Text + " [provider=" + Annotation.Name;
			}
			return Text;
		}
	}

	public override TypeName Annotation
	{
		get
		{
			return Inner?.Annotation;
		}
		set
		{
			Inner.Annotation = value;
		}
	}

	internal DelegatingNode(TypeNode inner)
	{
		Inner = inner;
	}
}
