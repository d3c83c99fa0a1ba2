/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class SeparatorLabelFactory
{
	public static SeparatorLabelFactory Instance;
}
