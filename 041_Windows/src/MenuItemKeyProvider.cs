/// <summary>
/// Sealed class with one internal static field of its own type.
/// </summary>
internal sealed class MenuItemKeyProvider
{
	internal static MenuItemKeyProvider Instance;
}
