/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot061
{
	public static StaticSlot061 Instance;
}
