/// <summary>
/// Immutable holder of a name string used as a node annotation.
/// </summary>
internal sealed class TypeName
{
	private string name;

	public string Name => name;

	public TypeName(string name)
	{
		this.name = name;
	}
}
