/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot064
{
	public static StaticSlot064 Instance;
}
