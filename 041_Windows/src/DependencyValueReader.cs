/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class DependencyValueReader
{
	public static DependencyValueReader Instance;
}
