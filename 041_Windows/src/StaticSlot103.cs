/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot103
{
	internal static StaticSlot103 Instance;
}
