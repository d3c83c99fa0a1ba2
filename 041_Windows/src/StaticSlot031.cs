/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot031
{
	internal static StaticSlot031 Instance;
}
