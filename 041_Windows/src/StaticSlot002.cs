/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot002
{
	public static StaticSlot002 Instance;
}
