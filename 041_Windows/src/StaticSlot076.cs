/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot076
{
	internal static StaticSlot076 Instance;
}
