/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot118
{
	public static StaticSlot118 Instance;
}
