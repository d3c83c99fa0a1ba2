/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot141
{
	public static StaticSlot141 Instance;
}
