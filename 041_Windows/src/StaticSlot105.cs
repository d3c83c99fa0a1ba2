/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot105
{
	public static StaticSlot105 Instance;
}
