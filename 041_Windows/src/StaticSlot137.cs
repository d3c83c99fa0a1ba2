/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class StaticSlot137
{
	public static StaticSlot137 Instance;
}
