/*
 * Keeps the data tabs, the Wi-Fi adapter submenu and the device menu in step with the form's
 * state. Closing or toggling a tab also updates a saved list of tab names in appSettings.
 * RefreshMenus rebuilds the adapter items from the interface selector and then re-applies a saved
 * choice, so the checked menu item serves as the current selection. Frequency axis redraws are
 * passed on through the event aggregator. UpdateDeviceSelection stores the active device's configs
 * before BuildDeviceMenu reads them.
 */
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.View;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace Chanalyzer
{
    public partial class MainForm : Form
    {
        #region Tab Event Handlers

        private void OnTabHeaderRightClicked(TabHeaderRightClickedEventArgs e)
        {
            // The clicked tab is selected first so the menu acts on the visible tab, and the
            // TabPage is kept in Tag for OnCloseTabClicked to find later.
            tabControl.SelectedTab = tabControl.TabPages[e.ClickedTab.Name];
            // The menu text is the tab name placed between two looked-up resource strings.
            closeTabMenuItem.Text = string.Concat(StringResources.LookupString(35155), e.ClickedTab.Name, StringResources.LookupString(35160));
            closeTabMenuItem.Tag = e.ClickedTab;
            contextMenuStrip.Show(tabControl, e.Location);
        }

        /// <summary>
        /// Closes the tab recorded by the last header right-click (held in closeTabMenuItem.Tag).
        /// Does nothing but refresh when that tag is empty or the tab is already gone.
        /// </summary>
        private void OnCloseTabClicked(object sender, EventArgs e)
        {
            TabPage tab = closeTabMenuItem.Tag as TabPage;
            if (tab != null && tabControl.TabPages.Contains(tab))
            {
                int tabIndex = tabControl.TabPages.IndexOf(tab);
                int selectedIndex = tabControl.SelectedIndex;

                // Move the selection away from the tab that is about to be closed.
                if (selectedIndex == tabIndex)
                {
                    // With tabs 0 to 3, closing selected tab 1 moves the selection to 2, and
                    // closing selected tab 3 moves it to 2. Closing the only tab (index 0, count
                    // 1) fails both tests, so the selection is left as it is.
                    if (selectedIndex != tabControl.TabPages.Count - 1)
                    {
                        tabControl.SelectedTab = tabControl.TabPages[selectedIndex + 1];
                        SaveSelectedTab();
                    }
                    else if (selectedIndex != 0)
                    {
                        tabControl.SelectedTab = tabControl.TabPages[selectedIndex - 1];
                        SaveSelectedTab();
                    }
                }

                GetStringItems().Remove(tab.Name);
                tabControl.TabPages.Remove(tab);
                // Hides the tab control once the last page is gone.
                tabControl.Visible = tabControl.TabCount > 0;
                // The widget gets the updated page list, so it no longer offers the closed tab.
                GetCtrlTabWidget().SetTabs(tabControl.TabPages);

                // With searchAllChildren false, Find matches only direct items of dataMenu whose
                // Name equals the tab name. The cast expects every match to be a
                // ToolStripMenuItem.
                ToolStripItem[] menuItems = dataMenu.DropDownItems.Find(tab.Name, false);
                for (int i = 0; i < menuItems.Length; i++)
                {
                    ((ToolStripMenuItem)menuItems[i]).Checked = false;
                }

                // The saved list holds the names of closed tabs, so closing adds the name.
                UpdateSavedEntries(tab.Name, true);
                ApplyTabMenuState();
            }

            tabControl.Refresh();
        }

        private void OnMenuItemClicked(object sender, EventArgs e)
        {
            var menuItem = (ToolStripMenuItem)sender;
            ToggleTab(menuItem);
            // ToggleTab runs first, so Checked already shows the new state. An item that is
            // unchecked after the toggle adds its name to the saved list, and a checked one
            // removes it.
            UpdateSavedEntries(menuItem.Name, !menuItem.Checked);
            ApplyTabMenuState();
        }

        private void UpdateSavedEntries(string name, bool add)
        {
            try
            {
                // A missing setting starts an empty collection. The Contains check keeps names
                // unique, removing an absent name changes nothing, and the whole collection is
                // written back.
                StringCollection entries = appSettings.ReadDefaultSetting<StringCollection>(StringResources.LookupString(35167))
                    ?? new StringCollection();

                if (add)
                {
                    if (!entries.Contains(name))
                        entries.Add(name);
                }
                else
                {
                    entries.Remove(name);
                }

                appSettings.WriteDefaultSetting<StringCollection>(StringResources.LookupString(35167), entries);
            }
            catch (Exception ex)
            {
                // A failed read or write is only traced, so the tab action still completes.
                Trace.WriteLine(ex.Message);
            }
        }

        #endregion

        #region Wi-Fi Adapter Menu

        /// <summary>
        /// Tries to check the item whose text equals name. If none matches, it falls back to the
        /// first interface name, turns null (no interfaces) or the unavailable entry into None, and
        /// returns the name it applied.
        /// </summary>
        private string ResolveSelectedItem(string name)
        {
            bool applied;
            ToolStripItemCollection items = wifiAdapterMenuItem.DropDownItems;
            lock (items)
            {
                applied = ApplyNetworkSelection(name);
            }

            if (applied)
                return name;

            string selection;
            // The interface list is read under the selector's SyncRoot.
            lock (GetWifiInterfaceSelector().SyncRoot)
            {
                selection = GetWifiInterfaceSelector().InterfaceNames.FirstOrDefault();
            }

            if (selection == null || selection == WifiAdapterNames.Unavailable)
                selection = WifiAdapterNames.None;

            ApplyNetworkSelection(selection);
            return selection;
        }

        /// <summary>
        /// Returns true only when an item other than the None entry is checked.
        /// </summary>
        private bool HasCheckedMenuItem()
        {
            foreach (object item in wifiAdapterMenuItem.DropDownItems)
            {
                var menuItem = item as ToolStripMenuItem;
                if (menuItem != null && menuItem.Text != WifiAdapterNames.None && menuItem.Checked)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks every item whose text equals name and unchecks all others, so when nothing
        /// matches, all items end up unchecked and the result is false.
        /// </summary>
        private bool ApplyNetworkSelection(string name)
        {
            bool found = false;
            string unavailable = WifiAdapterNames.Unavailable;
            string none = WifiAdapterNames.None;

            foreach (object item in wifiAdapterMenuItem.DropDownItems)
            {
                var menuItem = item as ToolStripMenuItem;
                if (menuItem == null)
                    continue;

                if (menuItem.Text == name)
                {
                    found = true;
                    menuItem.Checked = true;
                    SaveSelection(name);

                    // A real adapter name is written to settings and enables the Wi-Fi controller.
                    // None or Unavailable disables the controller and is not written.
                    if (name != none && name != unavailable)
                    {
                        connectedDevicesStatusBar.StatusStripWifiUpdate(name);
                        appSettings.WriteDefaultSetting<string>(StringResources.LookupString(35176), name);
                        GetWifiController().Disabled = false;
                    }
                    else
                    {
                        connectedDevicesStatusBar.StatusStripWifiUpdate(name);
                        GetWifiController().Disabled = true;
                    }
                }
                else
                {
                    menuItem.Checked = false;
                }
            }

            return found;
        }

        /// <summary>
        /// Shows the text of the first checked item in the status bar and stops. No check state is
        /// changed.
        /// </summary>
        private void ClearMenuChecks()
        {
            foreach (object item in wifiAdapterMenuItem.DropDownItems)
            {
                var menuItem = item as ToolStripMenuItem;
                if (menuItem != null && menuItem.Checked)
                {
                    connectedDevicesStatusBar.StatusStripWifiUpdate(menuItem.Text);
                    return;
                }
            }
        }

        private void RefreshMenus()
        {
            // Called again on the UI thread when invoked from another thread.
            if (InvokeRequired)
            {
                Invoke(new MainForm.NotifyHandler(RefreshMenus));
                return;
            }

            string previousSelection = string.Empty;
            ToolStripItemCollection items = wifiAdapterMenuItem.DropDownItems;
            lock (items)
            {
                // The checked text is captured before Clear, because clearing discards the items
                // and their check state.
                foreach (object item in wifiAdapterMenuItem.DropDownItems)
                {
                    var menuItem = item as ToolStripMenuItem;
                    if (menuItem != null && menuItem.Checked)
                        previousSelection = menuItem.Text;
                }

                wifiAdapterMenuItem.DropDownItems.Clear();

                List<string> interfaceNames;
                lock (GetWifiInterfaceSelector().SyncRoot)
                {
                    interfaceNames = GetWifiInterfaceSelector().InterfaceNames.ToList();
                }

                foreach (string interfaceName in interfaceNames)
                {
                    var menuItem = new ToolStripMenuItem(interfaceName);
                    menuItem.Tag = interfaceName;
                    // Each interface gets an item whose text and Tag are its name. The menuItems
                    // entries are then appended after these items.
                    wifiAdapterMenuItem.DropDownItems.Add(menuItem);
                }

                wifiAdapterMenuItem.DropDownItems.AddRange(menuItems);
            }

            string savedSelection = appSettings.ReadDefaultSetting<string>(StringResources.LookupString(35198));
            // An empty or missing saved setting maps to the None entry. If the saved name is no
            // longer listed, ResolveSelectedItem falls back to the first interface.
            string selection = ResolveSelectedItem(string.IsNullOrEmpty(savedSelection) ? WifiAdapterNames.None : savedSelection);

            // If the resolved name matches what was checked before the rebuild, the selector and
            // status bar are not updated again.
            if (selection == previousSelection)
                return;

            SaveSelection(selection);
            connectedDevicesStatusBar.StatusStripWifiUpdate(selection);
        }

        private void SaveSelection(string name)
        {
            // Hands the name and the current data model to the interface selector.
            GetWifiInterfaceSelector().SelectInterface(name, GetDataModel());
        }

        #endregion

        #region Frequency Axis

        private void OnFrequencyAxisRedraw(object sender, FrequencyAxisRedrawEventArgs e)
        {
            UpdateFrequencyAxisEvent updateEvent = eventAggregator.GetEvent<UpdateFrequencyAxisEvent>();
            // Publishes a new args object that carries only FrequencyRange, so subscribers never
            // receive the sender's instance.
            var args = new FrequencyAxisRedrawEventArgs();
            args.FrequencyRange = e.FrequencyRange;
            updateEvent.Publish(args);
        }

        #endregion

        #region Device Menu

        private void UpdateDeviceSelection()
        {
            // Re-enters on the UI thread through Invoke when called from another thread.
            if (InvokeRequired)
            {
                Invoke(new Action(UpdateDeviceSelection));
                return;
            }

            DeviceIdentifier deviceId = GetSweepDeviceManager().ActiveDevice.DeviceIdentifier;
            SetSelectedDeviceConfigs(deviceId.ToConfigList());

            // The empty entry appears only when the data store flag is set and the active device
            // has no configs.
            bool showEmptyEntry = GetDataStoreFlag() && GetSelectedDeviceConfigs().Count == 0;
            BuildDeviceMenu(showEmptyEntry);
        }

        private void BuildDeviceMenu(bool showEmptyEntry)
        {
            // RefreshSessionsMenu runs before any device item is added. In the empty case the
            // method returns early, which skips the configure and manage entries and the selection
            // handling.
            RefreshSessionsMenu();
            int deviceCount = GetSweepDeviceManager().DeviceCount;

            if (showEmptyEntry)
            {
                var emptyItem = new ToolStripMenuItem(DeviceMenuEntries.EmptyText);
                emptyItem.Tag = DeviceMenuEntries.EmptyTag;
                deviceMenu.DropDownItems.Add(emptyItem);
                return;
            }

            // The all-devices entry is added only when more than one device is present.
            if (deviceCount > 1)
            {
                var allDevicesItem = new ToolStripMenuItem(DeviceMenuEntries.AllDevicesText);
                allDevicesItem.Tag = DeviceMenuEntries.AllDevicesTag;
                deviceMenu.DropDownItems.Add(allDevicesItem);
            }

            var configureItem = new ToolStripMenuItem(DeviceMenuEntries.ConfigureText);
            configureItem.Tag = DeviceMenuEntries.ConfigureTag;
            deviceMenu.DropDownItems.Add(configureItem);

            IDeviceConfig deviceConfig = GetSweepDeviceManager().ActiveDevice.DeviceConfig;
            AddDeviceMenuItems(deviceConfig);

            deviceMenu.DropDownItems.Add(new ToolStripSeparator());

            var manageItem = new ToolStripMenuItem(DeviceMenuEntries.ManageText);
            manageItem.Tag = DeviceMenuEntries.ManageTag;
            deviceMenu.DropDownItems.Add(manageItem);

            // Selection handling and check syncing run last, once all device items exist.
            HandleDeviceSelection(deviceConfig);
            SyncMenuCheckState();
        }

        #endregion
    }
}
