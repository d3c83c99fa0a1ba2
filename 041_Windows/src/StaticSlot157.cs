/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot157
{
	internal static StaticSlot157 Instance;
}
