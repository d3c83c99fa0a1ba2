/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot168
{
	public static StaticSlot168 Instance;
}
