using AppKit;

namespace RalnoVan.Infrastructure.Mac.Prismac
{
	public partial class MenuItemBinder
	{
		public MenuItemBinder(NSMenuItem menuItem, object dataContext) : base(dataContext)
		{
			_menuItem = menuItem;
		}

		protected override void AttachControl()
		{
			_menuItem.Activated += OnActivated;
		}

		protected override void DetachControl()
		{
			_menuItem.Activated -= OnActivated;
		}

		protected override void SetControlEnabled(bool enabled)
		{
			_menuItem.Enabled = enabled;
		}
	}
}
