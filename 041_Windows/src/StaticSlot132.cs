/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot132
{
	public static StaticSlot132 Instance;
}
