/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot040
{
	internal static StaticSlot040 Instance;
}
