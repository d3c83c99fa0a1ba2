/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot163
{
	internal static StaticSlot163 Instance;
}
