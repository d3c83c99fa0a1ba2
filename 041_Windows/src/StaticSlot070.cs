/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot070
{
	internal static StaticSlot070 Instance;
}
