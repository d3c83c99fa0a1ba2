/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot062
{
	public static StaticSlot062 Instance;
}
