/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot104
{
	internal static StaticSlot104 Instance;
}
