/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot075
{
	internal static StaticSlot075 Instance;
}
