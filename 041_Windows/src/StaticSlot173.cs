/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot173
{
	internal static StaticSlot173 Instance;
}
