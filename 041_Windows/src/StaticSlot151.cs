/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot151
{
	internal static StaticSlot151 Instance;
}
