/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class StaticSlot005
{
	public static StaticSlot005 Instance;
}
