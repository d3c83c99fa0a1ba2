/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot164
{
	internal static StaticSlot164 Instance;
}
