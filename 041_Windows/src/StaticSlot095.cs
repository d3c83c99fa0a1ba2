/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot095
{
	public static StaticSlot095 Instance;
}
