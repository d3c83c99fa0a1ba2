/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot091
{
	public static StaticSlot091 Instance;
}
