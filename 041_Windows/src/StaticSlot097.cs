/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot097
{
	internal static StaticSlot097 Instance;
}
