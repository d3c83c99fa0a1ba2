/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot044
{
	internal static StaticSlot044 Instance;
}
