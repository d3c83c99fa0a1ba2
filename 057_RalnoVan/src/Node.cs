/*
 * Base node with text, a parent and one packed int split into a kind in the top eight bits and an
 * ordinal in the low 24.
 */
using System.Diagnostics;

internal class Node
{
	private string text;

	public TypeNode Parent;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private int packed;

	public int Packed
	{
		get
		{
			return packed;
		}
		set
		{
			packed = value;
		}
	}

	/// <summary>
	/// The shift is arithmetic, so 0x05000010 gives Kind 5 and Ordinal 16, while a negative Packed
	/// gives a negative Kind.
	/// </summary>
	public int Kind => Packed >> 24;

	public int Ordinal => Packed & 0xFFFFFF;

	public virtual string Text
	{
		get
		{
			return text;
		}
		set
		{
			text = value;
		}
	}

	public Node()
	{
		text = "";
	}

	public Node(string text)
	{
		this.text = text;
	}
}
