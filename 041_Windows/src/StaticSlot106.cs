/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot106
{
	public static StaticSlot106 Instance;
}
