/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot018
{
	internal static StaticSlot018 Instance;
}
