/*
 * Declares a menu service where items are registered at top level or under a parent, removed,
 * refreshed, and announced through an update event.
 */
using System;
using System.Collections.Generic;


namespace RalnoVan.Infrastructure.Windows.MenuManager
{
	public interface IMenuService
	{
		event EventHandler MenuItemsUpdatedEvent;

		void Register(MGMenuItem item, MGMenuItem parentItem);
		void Register(MGMenuItem item);
		void Remove(MGMenuItem item, MGMenuItem parentItem);
		void Refresh(MGMenuItem parentItem);

		MGMenuFactory ItsMenuFactory { get; }
		List<MGMenuItem> ItsMenuItems { get; }
	}
}
