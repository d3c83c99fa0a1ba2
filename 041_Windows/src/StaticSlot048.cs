/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot048
{
	public static StaticSlot048 Instance;
}
