/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot116
{
	public static StaticSlot116 Instance;
}
