/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot006
{
	public static StaticSlot006 Instance;
}
