/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot127
{
	public static StaticSlot127 Instance;
}
