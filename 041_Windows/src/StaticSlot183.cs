/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot183
{
	public static StaticSlot183 Instance;
}
