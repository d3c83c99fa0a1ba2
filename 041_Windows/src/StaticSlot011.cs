/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot011
{
	public static StaticSlot011 Instance;
}
