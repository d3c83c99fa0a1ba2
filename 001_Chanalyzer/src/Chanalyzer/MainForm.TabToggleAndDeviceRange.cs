/*
 * Keeps the main form's tab strip, device menus and sweep-device settings in step with menu clicks
 * and device events. ToggleTab shows or hides a tab page and records hidden page names in the list
 * from GetStringItems, which ApplyTabMenuState counts. HandleDeviceCommand saves the active
 * device's configurations, applies a new frequency range and disables the device menus.
 * OnDeviceConfigChanged later reapplies the saved configurations and enables the menus again, so
 * the two run as a pair. Methods that touch controls from device events re-invoke themselves on
 * the form's thread first.
 */
using System;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Collections.Generic;
using RalnoVan.Helper;
using RalnoVan.Model.Interface;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.SweepDeviceBase.Events;

namespace Chanalyzer
{
    public partial class MainForm
    {
        /// <summary>
        /// The menu item's Tag must hold a ToggledTab, or the cast throws. If the check state
        /// already matches whether the page is shown, nothing changes and the chrome and widget
        /// refresh is skipped.
        /// </summary>
        private void ToggleTab(ToolStripMenuItem menuItem)
        {
            bool changed = false;
            ToggledTab toggledTab = (ToggledTab)menuItem.Tag;
            TabPage page = toggledTab.TabPage;

            if (menuItem.Checked && !tabControl.TabPages.Contains(page))
            {
                // Inserts at the remembered Index when enough tabs exist; for example, Index 3
                // with only 2 tabs present fails the test and the page is appended at position 2.
                if (tabControl.TabCount >= toggledTab.Index)
                {
                    tabControl.InsertTabPage(toggledTab.Index, page);
                }
                else
                {
                    tabControl.TabPages.Add(page);
                }

                tabControl.SelectedTab = page;

                // Showing the page takes its name off the hidden-name list.
                if (GetStringItems().Contains(page.Name))
                {
                    GetStringItems().Remove(page.Name);
                }

                changed = true;
            }
            else if (!menuItem.Checked && tabControl.TabPages.Contains(page))
            {
                // Records the page as hidden before it leaves the strip.
                GetStringItems().Add(page.Name);

                int pageIndex = tabControl.TabPages.IndexOf(page);
                int selectedIndex = tabControl.SelectedIndex;

                // Move the selection away from the tab that is about to be removed.
                if (pageIndex == selectedIndex && pageIndex != tabControl.TabPages.Count - 1)
                {
                    // Prefers the right-hand neighbour: removing selected tab 1 of 4 selects tab
                    // 2, which becomes index 1 after removal. The last tab falls back to its left
                    // neighbour, and a lone tab leaves selection to the control.
                    tabControl.SelectedTab = tabControl.TabPages[selectedIndex + 1];
                }
                else if (pageIndex == selectedIndex && pageIndex != 0)
                {
                    tabControl.SelectedTab = tabControl.TabPages[selectedIndex - 1];
                }

                tabControl.TabPages.Remove(page);
                changed = true;
            }

            if (!changed)
                return;

            // Passes whether any tab remains to mainChromeGroup, then hands the current pages to
            // the tab widget so its list matches the strip.
            mainChromeGroup.ApplyTrialVisibility(tabControl.TabCount > 0);
            GetCtrlTabWidget().UpdateTabs(tabControl.TabPages);
        }

        /// <summary>
        /// Finds a dataMenu item by an index read from EmbeddedResources. It is shown only while
        /// some tab is hidden, and each time it reappears it is reset to unchecked and enabled.
        /// </summary>
        private void ApplyTabMenuState()
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)dataMenu.DropDownItems[EmbeddedResources.GetInt32Value(18)];

            if (GetStringItems().Count > 0)
            {
                menuItem.Visible = true;
                menuItem.Checked = false;
                menuItem.Enabled = true;
            }
            else
            {
                menuItem.Visible = false;
            }
        }

        /// <summary>
        /// A missing default collection is treated as empty. With apply false, FindAndApplyMenuItem
        /// runs for all six names; with apply true, it runs only for names absent from the
        /// collection. Pinned items are then updated and the tab named by another setting is
        /// selected.
        /// </summary>
        private void LoadSettings(bool apply)
        {
            StringCollection defaultItems = appSettings.ReadDefaultSetting<StringCollection>(StringResources.LookupString(38633));
            if (defaultItems == null)
            {
                defaultItems = new StringCollection();
            }

            if (!apply || !defaultItems.Contains(StringResources.LookupString(38642)))
            {
                FindAndApplyMenuItem(StringResources.LookupString(38642), apply);
            }

            if (!apply || !defaultItems.Contains(StringResources.LookupString(38655)))
            {
                FindAndApplyMenuItem(StringResources.LookupString(38655), apply);
            }

            if (!apply || !defaultItems.Contains(StringResources.LookupString(38538)))
            {
                FindAndApplyMenuItem(StringResources.LookupString(38538), apply);
            }

            if (!apply || !defaultItems.Contains(StringResources.LookupString(38554)))
            {
                FindAndApplyMenuItem(StringResources.LookupString(38554), apply);
            }

            if (!apply || !defaultItems.Contains(StringResources.LookupString(38562)))
            {
                FindAndApplyMenuItem(StringResources.LookupString(38562), apply);
            }

            if (!apply || !defaultItems.Contains(StringResources.LookupString(38568)))
            {
                FindAndApplyMenuItem(StringResources.LookupString(38568), apply);
            }

            UpdatePinnedItems(apply);
            SelectTab(appSettings.ReadDefaultSetting<string>(StringResources.LookupString(38579)));
        }

        private void UpdatePanelVisibility()
        {
            // A synchronous Invoke re-enters this method on the form's thread and returns, so the
            // visibility changes below run only on that thread.
            if (this.InvokeRequired)
            {
                NotifyHandler handler = new NotifyHandler(UpdatePanelVisibility);
                this.Invoke(handler);
                return;
            }

            devicePanel.Visible = true;
            visualizationComponentsStore.PrimaryComponent.View.Visible = true;
            visualizationComponentsStore.SecondaryComponent.View.Visible = true;
        }

        private void HandleDeviceCommand(float startFrequency, float stopFrequency)
        {
            // Saves both configurations and the current time of day for OnDeviceConfigChanged to
            // restore.
            SetPrimaryDeviceConfig(GetSweepDeviceManager().ActiveDevice.PrimaryConfig);
            SetSecondaryDeviceConfig(GetSweepDeviceManager().ActiveDevice.SecondaryConfig);
            SetSyncTimeSpan(DateTime.Now.TimeOfDay);
            DisableDragAndNotify();

            // Builds a configuration for the requested range and applies it with no secondary
            // configuration.
            IDeviceConfig config = GetSweepDeviceManager().ActiveDevice.Capabilities.CreateDeviceConfig(startFrequency, stopFrequency);
            GetSweepDeviceManager().ApplyDeviceConfigs(config, null);

            // Syncs playback to the present UTC time over one minute, then disables the device
            // menus until the saved configuration is restored.
            GetDataPlayer().SyncTo(DateTime.Now.ToUniversalTime(), new TimeSpan(0, 0, 1, 0));
            SetMenuChecked(false);
            deviceFinderController.UpdateConnectedDevicesController();
            EnableDragAndNotify();
        }

        /// <summary>
        /// Returns early unless a saved primary configuration exists. It is cleared before being
        /// applied, so a repeated event finds null and does nothing. The secondary is read into the
        /// call before it is cleared.
        /// </summary>
        private void OnDeviceConfigChanged(EventArgs e)
        {
            IDeviceConfig primaryConfig = GetPrimaryDeviceConfig();
            if (primaryConfig == null)
                return;

            SetPrimaryDeviceConfig(null);
            DisableDragAndNotify();
            GetSweepDeviceManager().ApplyDeviceConfigs(primaryConfig, GetSecondaryDeviceConfig());
            SetSecondaryDeviceConfig(null);
            // Resumes playback using the saved time of day as the span, then enables the menus
            // again.
            GetDataPlayer().SyncTo(DateTime.Now.ToUniversalTime(), GetSyncTimeSpan());
            SetMenuChecked(true);
            EnableDragAndNotify();
        }

        /// <summary>
        /// Sets Enabled, not Checked, on the device menu and three items together.
        /// </summary>
        private void SetMenuChecked(bool enabled)
        {
            deviceMenu.Enabled = enabled;
            wifiAdapterMenuItem.Enabled = enabled;
            accessPointMenuItem.Enabled = enabled;
            pauseMenuItem.Enabled = enabled;
        }

        private void UpdateFromStatus()
        {
            if (this.InvokeRequired)
            {
                NotifyHandler handler = new NotifyHandler(UpdateFromStatus);
                this.Invoke(handler);
                return;
            }

            GetWifiInterfaceSelector().UpdateStatus();
        }

        private void OnDeviceManagerEvent(DeviceManagerEventArgs e)
        {
            // Plays the new session, then refreshes the menus, model checks, session flag and
            // panels. Split mode follows a stored boolean setting.
            PlaySession(e.SessionInfo);
            SetMenuVisibility(GetDataModel().Sessions.Count > 0);
            UpdateMenuState(false);
            UpdateDataModelMenuChecks(GetDataModelProvider().DataModelType);
            SetSessionFlag(false);
            UpdatePanelVisibility();

            string splitSessionsKey = StringResources.LookupString(35136);
            SplitSessions(appSettings.ReadDefaultSetting<bool>(splitSessionsKey));
        }

        private void OnSweepDevicesChanged(IList<ISweepDevice> devices)
        {
            // With no devices the controller is disabled and compare is unavailable; the device
            // menus are rebuilt in every case.
            if (devices.Count == 0)
            {
                SetControllerEnabled(false);
            }

            compareMenuItem.Enabled = devices.Count > 0;
            RefreshDeviceMenus();
        }

        private void HandleRefresh(EventArgs e)
        {
            // Ignores the event arguments and relies on UpdateSweepState to marshal onto the
            // form's thread.
            UpdateSweepState();
        }

        private void UpdateSweepState()
        {
            if (this.InvokeRequired)
            {
                NotifyHandler handler = new NotifyHandler(UpdateSweepState);
                this.Invoke(handler);
                return;
            }

            RefreshDevices();
            // The status bar updates from the device manager, and the value it returns becomes the
            // data-store flag.
            SetDataStoreFlag(connectedDevicesStatusBar.StatusStripSweepDeviceUpdate(GetSweepDeviceManager()));
            UpdateComponentsState();
        }

        private void UpdateComponentsState()
        {
            if (this.InvokeRequired)
            {
                NotifyHandler handler = new NotifyHandler(UpdateComponentsState);
                this.Invoke(handler);
                return;
            }

            // Sets the session flag to true and enables the split container; OnDeviceManagerEvent
            // sets the same flag to false.
            splitContainer.Enabled = true;
            SetSessionFlag(true);
        }
    }
}
