/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot167
{
	public static StaticSlot167 Instance;
}
