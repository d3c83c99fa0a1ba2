/*
 * Type node holding a fixed integer; it reports itself constant and keeps the empty base text.
 */
using System.Diagnostics;

internal sealed class IntegerNode : TypeNode
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int value;

	public int Value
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

	public override bool IsConstant => true;

	public IntegerNode(int value)
	{
		Value = value;
	}
}
