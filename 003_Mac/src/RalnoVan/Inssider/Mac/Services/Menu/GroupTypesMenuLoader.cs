/*
 * Builds Physical View and Logical View menu items, each storing its GroupType as an NSNumber in
 * RepresentedObject, and keeps their checkmarks matching the selected group type. Load adds the
 * items to the given menu, wires their activation and subscribes to GroupTypeSelectedEvent, so
 * selections made elsewhere update the checks. Activating an item checks it, unchecks the rest and
 * passes the type to the synchronizer with the menu as source. Extra items can be attached before
 * or after Load; attached earlier, they are only listed and get added and wired when Load runs.
 */
using AppKit;
using Foundation;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Mac.Services.Menu;
using RalnoVan.Inssider.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Enums;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.Inssider.Mac.Services.Menu
{
  [Export(typeof(IViewMenuItemsLoader))]
  [Export(typeof(GroupTypesMenuLoader))]
  public class GroupTypesMenuLoader : IViewMenuItemsLoader
  {
    private readonly IEventAggregator _eventAggregator;
    private readonly ISelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
    private NSMenu _parentMenu;
    #region Menu Item Creation/Assignment

    internal NSMenuItem physicalViewItem;
    internal NSMenuItem logicalViewItem;
    /// <summary>
    /// Every item in this list must carry an NSNumber RepresentedObject, because the check and
    /// activation code casts it without testing.
    /// </summary>
    internal readonly List<NSMenuItem> menuItems;
    public int ItsPreferredOrder => 1;

    #endregion Menu Item Creation/Assignment

    [ImportingConstructor]
    public GroupTypesMenuLoader(IEventAggregator eventAggregator, ISelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer)
    {
      _selectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
      _eventAggregator = eventAggregator;
      menuItems = new List<NSMenuItem>();
      CreateMenusForGroupTypes();
    }

    private void CreateMenusForGroupTypes()
    {
      physicalViewItem = new NSMenuItem("Physical View");
      physicalViewItem.RepresentedObject = new NSNumber((int)GroupType.Physical);
      menuItems.Add(physicalViewItem);

      logicalViewItem = new NSMenuItem("Logical View");
      logicalViewItem.RepresentedObject = new NSNumber((int)GroupType.Logical);
      menuItems.Add(logicalViewItem);
    }

    public void Load(NSMenu parentMenu)
    {
      _parentMenu = parentMenu;
      // Checks are set before the items are added, so the menu first appears matching the
      // synchronizer's current type.
      SetCheckStateBasedOnGroupType(_selectedGroupTypeSynchronizer.ItsSelectedGroupType);

      foreach (var item in menuItems)
      {
        _parentMenu.AddItem(item);
        item.Activated += OnMenuItemActivated;
      }

      // Re-applies the checks whenever a GroupTypeSelectedEvent carries a type.
      _eventAggregator.GetEvent<GroupTypeSelectedEvent>().Subscribe(groupTypeSelectionInfo =>
      {
        SetCheckStateBasedOnGroupType(groupTypeSelectionInfo.ItsGroupType);
      });
    }

    /// <summary>
    /// Set's the selected state of the group type items based on the group type selected.
    /// This particular method allows for all the items to be deselected if we don't recognize
    /// the group type.
    /// </summary>
    /// <param name="groupType"></param>
    protected void SetCheckStateBasedOnGroupType(GroupType groupType)
    {
      foreach (var item in menuItems)
      {
        // Example: with Logical selected, the Logical item's number equals (int)GroupType.Logical
        // and it turns On while Physical turns Off; a type that matches no item leaves every item
        // Off.
        var itemGroup = ((NSNumber)item.RepresentedObject).Int32Value;
        item.State = itemGroup == (int)groupType ? NSCellStateValue.On : NSCellStateValue.Off;
      }
    }

    /// <summary>
    /// Attaches some given menu items to the grouping type item handler.
    /// </summary>
    /// <param name="menuItems"></param>
    public void AttachGroupTypeMenuItems(params NSMenuItem[] menuItems)
    {
      foreach (var item in menuItems)
      {
        this.menuItems.Add(item);
        if (_parentMenu != null)
        {
          item.Activated += OnMenuItemActivated;
          // The insert position is the item's index in the list, so attached items follow the
          // existing ones; this lines up only when this loader's items start at the top of the
          // parent menu.
          _parentMenu.InsertItem(item, this.menuItems.Count - 1);
        }
      }
      // Re-applied so newly attached items get the right check even before Load has run.
      SetCheckStateBasedOnGroupType(_selectedGroupTypeSynchronizer.ItsSelectedGroupType);
    }

    /// <summary>
    /// The item activation event handler to manage the activation of the grouping types.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    internal void OnMenuItemActivated(object sender, System.EventArgs args)
    {
      // The sender must be one of the wired items; its stored number is cast back to a GroupType.
      var menuItem = (NSMenuItem) sender;
      var groupType = (GroupType)((NSNumber)menuItem.RepresentedObject).Int32Value;
      SetCheckStateBasedOnGroupType(groupType);
      // Checks are updated locally first, then the synchronizer is told that the selection came
      // from the menu.
      _selectedGroupTypeSynchronizer.SynchronizeWithGroupType(groupType, GroupTypeSelectionSourceType.Menu);
    }

    /// <summary>
    /// Unhooks the Activated handler from every listed item, including items attached after Load.
    /// </summary>
    public void Dispose()
    {
      foreach (var item in menuItems)
      {
        item.Activated -= OnMenuItemActivated;
      }
    }
  }
}
