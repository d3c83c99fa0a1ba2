/// <summary>
/// Declares a sealed class exposing one static self-typed Instance field.
/// </summary>
internal sealed class StaticSlot012
{
	public static StaticSlot012 Instance;
}
