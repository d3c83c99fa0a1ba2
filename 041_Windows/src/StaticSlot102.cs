/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot102
{
	internal static StaticSlot102 Instance;
}
