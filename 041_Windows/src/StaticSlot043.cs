/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot043
{
	internal static StaticSlot043 Instance;
}
