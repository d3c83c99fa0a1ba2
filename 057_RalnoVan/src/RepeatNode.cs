/*
 * Wrapper that appends a braced suffix to the inner text, built from its repeat count and cached
 * on first read.
 */
using System.Text;

internal sealed class RepeatNode : DelegatingNode
{
	private int repeatCount;

	private string suffix;

	public int RepeatCount => repeatCount;

	public override int Rank => 4;

	public override bool IsRepeat => true;

	public RepeatNode(TypeNode inner, int repeatCount)
		: base(inner)
	{
		this.repeatCount = repeatCount;
	}

	public override string Text => Inner?.Text + BuildSuffix();

	private string BuildSuffix()
	{
		if (suffix == null)
		{
			StringBuilder builder = new StringBuilder();
			builder.Append("{\r\n");
			// Adds one comma line between neighbouring slots: a count of 3 adds two, while 0, 1 or
			// a negative count adds none, leaving only the braces.
			for (int i = 0; i < repeatCount; i++)
			{
				if (i < repeatCount - 1)
				{
					builder.Append(",\r\n");
				}
			}
			builder.Append("\r\n}");
			suffix = builder.ToString();
		}
		return suffix;
	}
}
