/// <summary>
/// Declares a sealed class exposing one static self-typed Instance field.
/// </summary>
internal sealed class StaticSlot181
{
	public static StaticSlot181 Instance;
}
