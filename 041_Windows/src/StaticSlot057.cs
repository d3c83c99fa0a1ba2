/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot057
{
	public static StaticSlot057 Instance;
}
