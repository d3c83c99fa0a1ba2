using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace RalnoVan.Infrastructure.Windows.MenuManager
{
	/// <summary>
	/// The registry of the shell's menu: top-level items and their children, each list kept heaviest
	/// first. Registering under a parent that is not yet in the menu adds the parent at the top level.
	/// </summary>
	[Export(typeof(IMenuService))]
	public class MenuService : IMenuService
	{
		private readonly MenuItemSortComparator _comparator = new MenuItemSortComparator();

		[ImportingConstructor]
		public MenuService(MGMenuFactory menuFactory)
		{
			ItsMenuFactory = menuFactory;
			ItsMenuItems = new List<MGMenuItem>();
		}

		public event EventHandler MenuItemsUpdatedEvent;

		public MGMenuFactory ItsMenuFactory { get; }

		public List<MGMenuItem> ItsMenuItems { get; }

		public void Register(MGMenuItem item)
		{
			AddSorted(ItsMenuItems, item);
			Refresh(null);
		}

		public void Register(MGMenuItem item, MGMenuItem parentItem)
		{
			if (parentItem == null)
			{
				Register(item);
				return;
			}
			AddSorted(ItsMenuItems, parentItem);
			if (parentItem.ItsChildren == null)
			{
				parentItem.ItsChildren = new List<MGMenuItem>();
			}
			AddSorted(parentItem.ItsChildren, item);
			Refresh(parentItem);
		}

		public void Remove(MGMenuItem item, MGMenuItem parentItem)
		{
			(parentItem == null ? ItsMenuItems : parentItem.ItsChildren)?.Remove(item);
			Refresh(parentItem);
		}

		public void Refresh(MGMenuItem parentItem)
		{
			MenuItemsUpdatedEvent?.Invoke(this, EventArgs.Empty);
		}

		private void AddSorted(List<MGMenuItem> items, MGMenuItem item)
		{
			if (items.Contains(item))
			{
				return;
			}
			items.Add(item);
			items.Sort(_comparator);
		}
	}
}
