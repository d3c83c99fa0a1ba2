/// <summary>
/// Declares an empty sealed class, visible only within its own assembly.
/// </summary>
internal sealed class Module1
{
}
