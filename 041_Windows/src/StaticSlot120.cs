/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot120
{
	public static StaticSlot120 Instance;
}
