/// <summary>
/// Node with parameter, return and owner type nodes and a bit field in which bit value 1 backs
/// IsExported and 2 backs IsHidden; each setter changes only its own bit.
/// </summary>
internal class FlagsNode : Node
{
	public int flags;

	public TypeNode[] Parameters;

	public TypeNode[] Returns;

	public TypeNode Owner;

	public bool IsExported
	{
		get
		{
			return (flags & 1) == 1;
		}
		set
		{
			if (value)
			{
				flags |= 1;
			}
			else
			{
				flags &= -2;
			}
		}
	}

	public bool IsHidden
	{
		get
		{
			return (flags & 2) == 2;
		}
		set
		{
			if (value)
			{
				flags |= 2;
			}
			else
			{
				flags &= -3;
			}
		}
	}

	public FlagsNode(string text)
		: base(text)
	{
	}
}
