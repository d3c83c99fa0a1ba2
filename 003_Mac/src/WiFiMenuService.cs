using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using AppKit;
using Foundation;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

[Export(typeof(IMenuLoaderService))]
class WiFiMenuService : IMenuLoaderService
{
    [Import]
    NetworkAdaptersProvider _networkAdaptersProvider;

    public int ItsTopLevelPreferredPosition {
        // Preferred position 4 among top-level menus; Load itself inserts the menu at index 1.
        get { return 4; }
    }

    private readonly IEventAggregator _eventAggregator;
    NSMenuItem _topLevelMenuItem;
    NSMenu _adaptersMenu;
    NSMenuItem _selectedMenuItem;

    [ImportingConstructor]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This can wait until post-RC1.")]
    internal WiFiMenuService(IEventAggregator eventAggregator)
    {
        _eventAggregator = eventAggregator;
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "MEF Imports are non-null.")]
    [SuppressMessage("Microsoft.Design", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "The scope of the menu item extends past Load().")]
    public void Load()
    {
        // Create new menu and item for NetworkAdapter (aka WiFi) list
        _adaptersMenu = new NSMenu("WiFi");
        _topLevelMenuItem = new NSMenuItem();
        InitializeAdaptersMenu();

        _topLevelMenuItem.Submenu = _adaptersMenu;
        // Index 1 puts the Wi-Fi menu right after the application menu.
        NSApplication.SharedApplication.MainMenu.InsertItem(_topLevelMenuItem, 1);

        // Subscribe to event to update the list of adapters
        _eventAggregator.GetEvent<NetworkAdapterListUpdatedEvent>()
            .Subscribe(NetworkAdapterListUpdatedEventHandler, ThreadOption.UIThread);
    }

    /// <summary>
    /// Set the menu to the default state (ie not scanning and no adapters available).
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "The scope of the menu item extends past this method.")]
    private void InitializeAdaptersMenu()
    {
        NSMenuItem item = new NSMenuItem("No Wi-Fi adapter connected");
        _adaptersMenu.AddItem(item);
    }

    /// <summary>
    /// Handler to be called when the event NetworkAdapterListUpdatedEvent is published.
    /// Responsible for updating the list of adapters displayed in the menu.
    /// </summary>
    /// <param name="info">Info about the event.</param>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This can wait until post-RC1.")]
    private void NetworkAdapterListUpdatedEventHandler(NetworkAdapterListInfo info)
    {
        // The whole list is rebuilt on each update; an empty list brings back the placeholder
        // item.
        _adaptersMenu.RemoveAllItems();
        if (info.ItsNetworkAdapters.Count > 0)
        {
            PopulateAdaptersMenu(info.ItsNetworkAdapters);
        }
        else
        {
            InitializeAdaptersMenu();
        }
    }

    /// <summary>
    /// Update the menu when there are adapters available.
    /// </summary>
    /// <param name="networkAdapters"></param>
    [SuppressMessage("Microsoft.Design", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "The scope of the menu items is extended beyond this method.")]
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This may be refactored after RC1.")]
    private void PopulateAdaptersMenu(IReadOnlyCollection<NetworkAdapterInfo> networkAdapters)
    {
        foreach (var adapter in networkAdapters)
        {
            var item = new NSMenuItem(adapter.ItsAdapterName);

            // Uses the adapter's Equals to mark the item for the adapter that is already selected.
            var isSelectedAdapter = adapter.Equals(_networkAdaptersProvider.ItsSelectedNetworkAdapterInfo);

            item.State = isSelectedAdapter ? NSCellStateValue.On : NSCellStateValue.Off;
            
            item.Activated += OnClicked;
            // The item and its adapter are stored on the item itself so the click handler can read
            // both from the sender.
            item.RepresentedObject = new AdapterMenuItemData(item, adapter);
            _adaptersMenu.AddItem(item);

            if (item.State == NSCellStateValue.On)
            {
                // Rebuilding doesn't clear _selectedMenuItem when no adapter matches, so it can
                // still point to an item from the previous list.
                _selectedMenuItem = item;
            }
        }
    }

    /// <summary>
    /// This holds the adapter and menu item belonging to an entry of the menu.
    /// It is necessary because NSMenuItem.RepresentedObject shouldn't hold
    /// anonymous object, for one thing, and also because the adapter type may
    /// need to be passed.
    /// </summary>
    class AdapterMenuItemData : NSObject
    {
        internal readonly NetworkAdapterInfo AdapterInfo;
        internal readonly NSMenuItem MenuItem;

        public AdapterMenuItemData(NSMenuItem menuItem, NetworkAdapterInfo adapter)
        {
            MenuItem = menuItem;
            AdapterInfo = adapter;
        }
    }

    private void OnClicked(object sender, System.EventArgs e)
    {
        // The cast relies on every clickable item having an AdapterMenuItemData as its represented
        // object, which PopulateAdaptersMenu sets.
        var menuTag = (AdapterMenuItemData) ((NSMenuItem) sender).RepresentedObject;
        var newlySelectedItem = menuTag.MenuItem;


        // keep the item checked if it is already selected
        if (newlySelectedItem.Equals(_selectedMenuItem))
        {
            newlySelectedItem.State = NSCellStateValue.On;
            return;
        }

        newlySelectedItem.State = NSCellStateValue.On;
        // The chosen item is disabled so it can't be picked again until another adapter is chosen.
        newlySelectedItem.Enabled = false;

        // reset the state of the previously _selectedMenuItem item
        if (_selectedMenuItem != null)
        {
            _selectedMenuItem.State = NSCellStateValue.Off;
            _selectedMenuItem.Enabled = true;
        }

        // select the new item
        _networkAdaptersProvider.ItsSelectedNetworkAdapterInfo = menuTag.AdapterInfo;
        _selectedMenuItem = newlySelectedItem;
    }
}
