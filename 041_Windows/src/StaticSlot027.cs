/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot027
{
	internal static StaticSlot027 Instance;
}
