/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot066
{
	internal static StaticSlot066 Instance;
}
