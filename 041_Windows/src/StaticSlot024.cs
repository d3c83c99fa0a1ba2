/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot024
{
	internal static StaticSlot024 Instance;
}
