/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot140
{
	internal static StaticSlot140 Instance;
}
