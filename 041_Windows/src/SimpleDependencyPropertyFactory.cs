/// <summary>
/// Declares a sealed class exposing one static self-typed Instance field.
/// </summary>
internal sealed class SimpleDependencyPropertyFactory
{
	public static SimpleDependencyPropertyFactory Instance;
}
