/// <summary>
/// Declares a sealed class exposing one static self-typed Instance field.
/// </summary>
internal sealed class StaticSlot092
{
	public static StaticSlot092 Instance;
}
