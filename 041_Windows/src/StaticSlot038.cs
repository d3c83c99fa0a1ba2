/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot038
{
	public static StaticSlot038 Instance;
}
