/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot093
{
	public static StaticSlot093 Instance;
}
