/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot074
{
	public static StaticSlot074 Instance;
}
