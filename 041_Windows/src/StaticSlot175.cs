/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot175
{
	public static StaticSlot175 Instance;
}
