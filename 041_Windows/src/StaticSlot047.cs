/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot047
{
	internal static StaticSlot047 Instance;
}
