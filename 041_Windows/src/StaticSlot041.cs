/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot041
{
	internal static StaticSlot041 Instance;
}
