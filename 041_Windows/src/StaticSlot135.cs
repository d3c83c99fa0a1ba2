/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot135
{
	public static StaticSlot135 Instance;
}
