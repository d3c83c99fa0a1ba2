/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot071
{
	public static StaticSlot071 Instance;
}
