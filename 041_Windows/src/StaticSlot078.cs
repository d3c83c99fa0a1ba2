/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot078
{
	public static StaticSlot078 Instance;
}
