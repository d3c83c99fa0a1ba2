/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot154
{
	internal static StaticSlot154 Instance;
}
