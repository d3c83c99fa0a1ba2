/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot119
{
	public static StaticSlot119 Instance;
}
