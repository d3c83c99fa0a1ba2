/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot114
{
	internal static StaticSlot114 Instance;
}
