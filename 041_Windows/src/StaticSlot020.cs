/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot020
{
	public static StaticSlot020 Instance;
}
