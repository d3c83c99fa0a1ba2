/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot060
{
	public static StaticSlot060 Instance;
}
