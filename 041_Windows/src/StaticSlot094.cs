/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class StaticSlot094
{
	public static StaticSlot094 Instance;
}
