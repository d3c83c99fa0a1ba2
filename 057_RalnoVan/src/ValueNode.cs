/*
 * Leaf type node with rank 1 that pairs its text with an arbitrary value object and an integer
 * number, both settable after construction.
 */
using System.Diagnostics;

internal sealed class ValueNode : TypeNode
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private object value;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int number;

	public object Value
	{
		get
		{
			return value;
		}
		set
		{
			this.value = value;
		}
	}

	public int Number
	{
		get
		{
			return number;
		}
		set
		{
			number = value;
		}
	}

	public override int Rank => 1;

	public override bool IsValue => true;

	public ValueNode(string text)
		: base(text)
	{
	}
}
