/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot179
{
	internal static StaticSlot179 Instance;
}
