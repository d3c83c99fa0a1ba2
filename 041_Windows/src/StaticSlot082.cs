/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot082
{
	public static StaticSlot082 Instance;
}
