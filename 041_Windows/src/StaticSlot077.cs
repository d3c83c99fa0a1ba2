/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot077
{
	internal static StaticSlot077 Instance;
}
