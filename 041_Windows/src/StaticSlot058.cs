/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot058
{
	public static StaticSlot058 Instance;
}
