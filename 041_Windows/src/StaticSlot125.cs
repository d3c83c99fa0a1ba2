/// <summary>
/// Declares a sealed class exposing one static self-typed Instance field.
/// </summary>
internal sealed class StaticSlot125
{
	public static StaticSlot125 Instance;
}
