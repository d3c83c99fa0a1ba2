/// <summary>
/// Declares a sealed class holding one static field of its own type.
/// </summary>
internal sealed class DependencyPropertyFactory
{
	public static DependencyPropertyFactory Instance;
}
