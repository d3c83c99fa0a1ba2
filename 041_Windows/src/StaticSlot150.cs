/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot150
{
	internal static StaticSlot150 Instance;
}
