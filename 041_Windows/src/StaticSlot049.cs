/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot049
{
	internal static StaticSlot049 Instance;
}
