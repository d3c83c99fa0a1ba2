/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot052
{
	internal static StaticSlot052 Instance;
}
