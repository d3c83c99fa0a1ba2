/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot086
{
	internal static StaticSlot086 Instance;
}
