/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot113
{
	public static StaticSlot113 Instance;
}
