/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot145
{
	internal static StaticSlot145 Instance;
}
