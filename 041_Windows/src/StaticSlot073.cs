/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot073
{
	internal static StaticSlot073 Instance;
}
