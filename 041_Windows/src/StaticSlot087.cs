/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot087
{
	internal static StaticSlot087 Instance;
}
