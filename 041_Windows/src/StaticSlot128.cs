/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot128
{
	public static StaticSlot128 Instance;
}
