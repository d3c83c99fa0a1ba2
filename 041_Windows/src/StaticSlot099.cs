/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot099
{
	internal static StaticSlot099 Instance;
}
