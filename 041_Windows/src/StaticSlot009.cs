/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot009
{
	public static StaticSlot009 Instance;
}
