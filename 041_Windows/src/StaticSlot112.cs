/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot112
{
	public static StaticSlot112 Instance;
}
