/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot055
{
	internal static StaticSlot055 Instance;
}
