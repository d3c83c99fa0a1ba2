/// <summary>
/// Sealed class whose only member is a static self-typed field.
/// </summary>
internal sealed class LocalizedText
{
	public static LocalizedText Instance;
}
