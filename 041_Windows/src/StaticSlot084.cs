/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot084
{
	public static StaticSlot084 Instance;
}
