/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot130
{
	public static StaticSlot130 Instance;
}
