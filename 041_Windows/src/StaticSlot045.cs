/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot045
{
	public static StaticSlot045 Instance;
}
