/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot042
{
	internal static StaticSlot042 Instance;
}
