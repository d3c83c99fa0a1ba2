/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot025
{
	public static StaticSlot025 Instance;
}
