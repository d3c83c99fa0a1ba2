/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot026
{
	internal static StaticSlot026 Instance;
}
