/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot155
{
	internal static StaticSlot155 Instance;
}
