/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot165
{
	internal static StaticSlot165 Instance;
}
