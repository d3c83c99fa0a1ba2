/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot149
{
	internal static StaticSlot149 Instance;
}
