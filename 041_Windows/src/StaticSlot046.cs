/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot046
{
	public static StaticSlot046 Instance;
}
