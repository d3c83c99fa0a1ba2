/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot169
{
	internal static StaticSlot169 Instance;
}
