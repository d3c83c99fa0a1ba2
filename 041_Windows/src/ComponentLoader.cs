/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class ComponentLoader
{
	public static ComponentLoader Instance;
}
