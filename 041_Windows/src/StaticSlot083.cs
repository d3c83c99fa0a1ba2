/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot083
{
	public static StaticSlot083 Instance;
}
