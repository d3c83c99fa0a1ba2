/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot160
{
	internal static StaticSlot160 Instance;
}
