/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot017
{
	public static StaticSlot017 Instance;
}
