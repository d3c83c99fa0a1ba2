/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot054
{
	public static StaticSlot054 Instance;
}
