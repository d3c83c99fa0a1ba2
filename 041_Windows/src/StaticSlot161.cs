/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot161
{
	internal static StaticSlot161 Instance;
}
