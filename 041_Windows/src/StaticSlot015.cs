/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot015
{
	public static StaticSlot015 Instance;
}
