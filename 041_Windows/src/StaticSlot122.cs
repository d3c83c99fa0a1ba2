/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot122
{
	public static StaticSlot122 Instance;
}
