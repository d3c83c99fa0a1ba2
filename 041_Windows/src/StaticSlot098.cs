/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot098
{
	internal static StaticSlot098 Instance;
}
