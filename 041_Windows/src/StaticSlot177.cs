/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot177
{
	internal static StaticSlot177 Instance;
}
