/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot101
{
	public static StaticSlot101 Instance;
}
