/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot003
{
	public static StaticSlot003 Instance;
}
