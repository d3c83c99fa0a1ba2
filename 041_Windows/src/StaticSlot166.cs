/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot166
{
	internal static StaticSlot166 Instance;
}
