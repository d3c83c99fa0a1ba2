/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot159
{
	internal static StaticSlot159 Instance;
}
