/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot147
{
	public static StaticSlot147 Instance;
}
