/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot013
{
	public static StaticSlot013 Instance;
}
