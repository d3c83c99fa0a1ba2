/// <summary>
/// Declares a sealed class exposing one static self-typed Instance field.
/// </summary>
internal sealed class StaticSlot129
{
	public static StaticSlot129 Instance;
}
