/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot156
{
	internal static StaticSlot156 Instance;
}
