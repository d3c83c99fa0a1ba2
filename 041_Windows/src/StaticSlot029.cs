/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot029
{
	internal static StaticSlot029 Instance;
}
