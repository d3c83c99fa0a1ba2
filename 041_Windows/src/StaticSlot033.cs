/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot033
{
	internal static StaticSlot033 Instance;
}
