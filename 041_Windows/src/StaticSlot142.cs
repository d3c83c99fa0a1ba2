/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot142
{
	internal static StaticSlot142 Instance;
}
