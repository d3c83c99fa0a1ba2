/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot124
{
	public static StaticSlot124 Instance;
}
