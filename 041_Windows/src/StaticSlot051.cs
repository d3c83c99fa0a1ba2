/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot051
{
	internal static StaticSlot051 Instance;
}
