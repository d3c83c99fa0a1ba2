/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot001
{
	public static StaticSlot001 Instance;
}
