/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot180
{
	public static StaticSlot180 Instance;
}
