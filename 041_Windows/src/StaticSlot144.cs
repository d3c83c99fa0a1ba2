/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot144
{
	internal static StaticSlot144 Instance;
}
