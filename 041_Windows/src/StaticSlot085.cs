/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot085
{
	internal static StaticSlot085 Instance;
}
