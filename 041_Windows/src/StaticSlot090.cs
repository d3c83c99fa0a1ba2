/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot090
{
	public static StaticSlot090 Instance;
}
