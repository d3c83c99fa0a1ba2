/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot126
{
	public static StaticSlot126 Instance;
}
