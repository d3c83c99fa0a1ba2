/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot171
{
	internal static StaticSlot171 Instance;
}
