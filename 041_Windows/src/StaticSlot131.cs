/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot131
{
	public static StaticSlot131 Instance;
}
