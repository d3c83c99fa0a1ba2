/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot178
{
	internal static StaticSlot178 Instance;
}
