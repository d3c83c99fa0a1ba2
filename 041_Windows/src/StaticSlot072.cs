/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot072
{
	internal static StaticSlot072 Instance;
}
