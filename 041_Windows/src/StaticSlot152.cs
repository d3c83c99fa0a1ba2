/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot152
{
	internal static StaticSlot152 Instance;
}
