/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot089
{
	public static StaticSlot089 Instance;
}
