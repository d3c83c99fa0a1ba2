/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot143
{
	internal static StaticSlot143 Instance;
}
