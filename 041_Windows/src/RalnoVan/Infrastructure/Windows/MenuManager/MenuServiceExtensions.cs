namespace RalnoVan.Infrastructure.Windows.MenuManager
{
	/// <summary>
	/// The menu loaders' names for registering items with the <see cref="IMenuService"/>.
	/// </summary>
	public static class MenuServiceExtensions
	{
		/// <summary>
		/// Registers item under parentItem (at the top level when parentItem is null).
		/// </summary>
		public static void AddMenuItem(this IMenuService menuService, MGMenuItem item, MGMenuItem parentItem)
		{
			menuService.Register(item, parentItem);
		}
	}
}
