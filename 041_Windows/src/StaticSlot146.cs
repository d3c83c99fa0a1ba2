/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot146
{
	internal static StaticSlot146 Instance;
}
