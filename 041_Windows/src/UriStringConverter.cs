/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class UriStringConverter
{
	internal static UriStringConverter Instance;
}
