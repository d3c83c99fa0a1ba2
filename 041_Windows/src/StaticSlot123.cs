/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot123
{
	public static StaticSlot123 Instance;
}
