/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot065
{
	public static StaticSlot065 Instance;
}
