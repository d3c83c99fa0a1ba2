/// <summary>
/// Sealed class with a single static Instance field, null by default.
/// </summary>
internal sealed class UriFactory
{
	public static UriFactory Instance;
}
