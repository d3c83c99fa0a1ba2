/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot158
{
	public static StaticSlot158 Instance;
}
