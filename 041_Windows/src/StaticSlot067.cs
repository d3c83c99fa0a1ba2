/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot067
{
	public static StaticSlot067 Instance;
}
