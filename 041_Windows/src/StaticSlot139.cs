/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot139
{
	public static StaticSlot139 Instance;
}
