/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot162
{
	internal static StaticSlot162 Instance;
}
