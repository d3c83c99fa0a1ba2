/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot096
{
	internal static StaticSlot096 Instance;
}
