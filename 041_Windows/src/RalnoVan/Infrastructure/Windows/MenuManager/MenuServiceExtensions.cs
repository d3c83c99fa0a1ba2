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

		/// <summary>
		/// A separator of the given weight, from the service's menu factory.
		/// </summary>
		public static MGMenuItem AddMenuSeperator(this IMenuService menuService, int weight)
		{
			return menuService.ItsMenuFactory.CreateSeparator(weight);
		}

		extension(IMenuService menuService)
		{
			/// <summary>
			/// The top-level View menu of the service's menu factory.
			/// </summary>
			public MGMenuItem ViewMenuItem => menuService.ItsMenuFactory.ViewMenuItem;
		}
	}
}
