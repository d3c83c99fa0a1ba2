/*
 * Gives a menu view the menu service's items, split into a main list and a secondary list by each
 * item's secondary flag. MEF creates it and supplies the service through the importing
 * constructor. The constructor subscribes to the service's update event before the first refresh,
 * and every event rebuilds both lists. Dispose removes the subscription, so the service stops
 * calling back into a discarded view model.
 */
using RalnoVan;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Windows;
using RalnoVan.Infrastructure.Windows.Events;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;

namespace RalnoVan.Infrastructure.Windows.MenuManager;

[Export(typeof(MenuUserControlViewModel))]
public class MenuUserControlViewModel : NotificationObject, IDisposable
{
	private readonly IMenuService _itsMenuRegistar;

	private ObservableCollection<MGMenuItem> _itsMenuItems;

	private ObservableCollection<MGMenuItem> _itsSecondaryMenuItems;

	public ObservableCollection<MGMenuItem> ItsMenuItems
	{
		get
		{
			return _itsMenuItems;
		}
		set
		{
			_itsMenuItems = value;
			RaisePropertyChanged(() => ItsMenuItems);
		}
	}

	public ObservableCollection<MGMenuItem> ItsSecondaryMenuItems
	{
		get
		{
			return _itsSecondaryMenuItems;
		}
		set
		{
			_itsSecondaryMenuItems = value;
			RaisePropertyChanged(() => ItsSecondaryMenuItems);
		}
	}

	[ImportingConstructor]
	public MenuUserControlViewModel(IMenuService menuRegistar)
	{
		_itsMenuRegistar = menuRegistar;
		HookEvents();
		RefreshMenuItems();
	}

	public void Dispose()
	{
		DisposeHack();
	}

	private void HookEvents()
	{
		_itsMenuRegistar.MenuItemsUpdatedEvent += OnItsMenuItemsChanged;
	}

	private void OnItsMenuItemsChanged(object sender, EventArgs e)
	{
		RefreshMenuItems();
	}

	private void DisposeHack()
	{
		_itsMenuRegistar.MenuItemsUpdatedEvent -= OnItsMenuItemsChanged;
	}

	private void RefreshMenuItems()
	{
		// Only top-level items are split here. Child items stay inside their parents whatever
		// their own secondary flag. The service's order is kept, and each refresh replaces both
		// collections outright, so bindings see a new collection rather than edits.
		List<MGMenuItem> mainMenuItems = _itsMenuRegistar.ItsMenuItems.Where((MGMenuItem item) => !item.ItsSecondaryFlag).ToList();
		ItsMenuItems = new ObservableCollection<MGMenuItem>(mainMenuItems);
		List<MGMenuItem> secondaryMenuItems = _itsMenuRegistar.ItsMenuItems.Where((MGMenuItem item) => item.ItsSecondaryFlag).ToList();
		ItsSecondaryMenuItems = new ObservableCollection<MGMenuItem>(secondaryMenuItems);
	}
}
