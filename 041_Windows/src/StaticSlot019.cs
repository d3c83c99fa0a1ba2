/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot019
{
	internal static StaticSlot019 Instance;
}
