/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot035
{
	internal static StaticSlot035 Instance;
}
