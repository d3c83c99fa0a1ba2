/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot034
{
	internal static StaticSlot034 Instance;
}
