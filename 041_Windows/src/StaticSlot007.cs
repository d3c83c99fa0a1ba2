/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot007
{
	public static StaticSlot007 Instance;
}
