/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class StaticSlot037
{
	internal static StaticSlot037 Instance;
}
