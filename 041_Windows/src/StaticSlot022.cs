/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot022
{
	internal static StaticSlot022 Instance;
}
