/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot170
{
	internal static StaticSlot170 Instance;
}
