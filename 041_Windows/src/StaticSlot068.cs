/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot068
{
	internal static StaticSlot068 Instance;
}
