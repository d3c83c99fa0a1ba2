/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot172
{
	internal static StaticSlot172 Instance;
}
