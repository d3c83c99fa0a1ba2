/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot030
{
	public static StaticSlot030 Instance;
}
