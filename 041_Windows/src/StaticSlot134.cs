/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot134
{
	public static StaticSlot134 Instance;
}
