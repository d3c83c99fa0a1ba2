/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot032
{
	internal static StaticSlot032 Instance;
}
