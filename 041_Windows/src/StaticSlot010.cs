/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot010
{
	public static StaticSlot010 Instance;
}
