/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot182
{
	public static StaticSlot182 Instance;
}
