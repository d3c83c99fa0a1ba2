/*
 * Base for type nodes that stores children, an optional annotation and a cached display text, and
 * exposes a virtual rank and kind flags for subclasses to override. FormatChildren renders child
 * nodes into the suffixes of list wrappers.
 */
using System.Text;

internal class TypeNode : Node
{
	private TypeName annotation;

	private string displayText;

	public TypeNode[] Children;

	public virtual int Rank => 0;

	public bool HasChildren => Children != null && Children.Length != 0;

	public virtual bool IsWrapper => false;

	public virtual bool IsRepeat => false;

	public virtual bool IsList => false;

	public virtual bool IsOptional => false;

	public virtual bool IsValue => false;

	public virtual bool IsReference => false;

	public virtual bool IsConstant => false;

	public virtual TypeName Annotation
	{
		get
		{
			return annotation;
		}
		set
		{
			annotation = value;
		}
	}

	public override string Text => base.Text;

	public virtual string DisplayText
	{
		get
		{
			// Built once from the base text and the annotation present at the first read; later
			// text or annotation changes don't show.
			if (displayText == null)
			{
				if (Annotation == null)
				{
					displayText = base.Text;
				}
				else
				{
					displayText = base.Text + " [provider=" + Annotation.Name;
				}
			}
			return displayText;
		}
	}

	public TypeNode()
	{
	}

	public TypeNode(string text)
		: base(text)
	{
	}

	protected string FormatChildren(TypeNode[] children)
	{
		StringBuilder builder = new StringBuilder();
		builder.Append("\r\n");
		// Each child gets a leading line break, WHERE before every child but the first, and a
		// trailing semicolon, and a null child leaves an empty entry. Children A and B give
		// "\r\n\r\nA;WHERE\r\nB;;".
		for (int i = 0; i < children.Length; i++)
		{
			if (i > 0)
			{
				builder.Append("WHERE");
			}
			builder.Append("\r\n");
			TypeNode child = children[i];
			if (child != null)
			{
				builder.Append(child.DisplayText);
			}
			builder.Append(";");
		}
		builder.Append(";");
		return builder.ToString();
	}
}
