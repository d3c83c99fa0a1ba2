/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot115
{
	internal static StaticSlot115 Instance;
}
