/// <summary>
/// Declares a sealed class with one internal static self-typed field.
/// </summary>
internal sealed class StaticSlot056
{
	internal static StaticSlot056 Instance;
}
