/// <summary>
/// Declares a sealed class whose private static Initialize method is empty.
/// </summary>
internal sealed class Module1
{
    private static void Initialize()
    {
    }
}
