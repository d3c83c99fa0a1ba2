/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot014
{
	public static StaticSlot014 Instance;
}
