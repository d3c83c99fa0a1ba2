/*
 * Builds and maintains the form's device drop-down menu, keeps the session-name bars and
 * session-split timing in step with the data model, and forwards system suspend and resume to the
 * sweep device manager. Each device menu item stores its device key in Tag and shows the resolved
 * display name as Text. Checking an item and saving a click both work from that Text, so the names
 * must stay consistent. HandleDeviceSelection and AddDeviceMenuItems both append items to
 * deviceMenu. Both skip the dual-band key when more than one device is connected.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Forms;
using Chanalyzer.Helpers;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Local.SweepDevice.Services;
using RalnoVan.Model.Interface;
using RalnoVan.Resources;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.WiSpy;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;
using Microsoft.Win32;

namespace Chanalyzer
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Checks the device menu item that matches the stored default setting
        /// </summary>
        private void SyncMenuCheckState()
        {
            bool alwaysEnableAlertScreenButton = default;

            foreach (ToolStripItem item in deviceMenu.DropDownItems)
            {
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;

                if (menuItem == null) continue;

                if (item.Text == null) continue;

                // Only the item whose Tag equals the 5 GHz-only key is considered. Tag must be a
                // string or null, as the menu builders set it, or the cast throws.
                if ((string)menuItem.Tag != DeviceTypes.Wifi5GhzOnly)
                {
                    continue;
                }

                alwaysEnableAlertScreenButton = appSettings.ReadDefaultSetting<bool>(StringResources.LookupString(35092));
                menuItem.Checked = alwaysEnableAlertScreenButton;
                // Stops at the first match. If no item matches, no check state changes.
                return;
            }
        }

        /// <summary>
        /// Hands the time left until the next session split to the split service
        /// </summary>
        private void SplitSessions(bool splitEnabled)
        {
            int sessionSeconds = default;
            IEnumerable<ISessionInfo> sessions = GetDataModel().Sessions;
            int splitInterval = appSettings.ReadDefaultSetting<int>(StringResources.LookupString(35111));
            bool hasSessions = false;
            int longestSession = 0;

            // Null sessions are skipped and do not count towards hasSessions.
            foreach (ISessionInfo session in sessions.Where(session => session != null))
            {
                hasSessions = true;
                TimeSpan duration = session.Duration;
                // The cast drops fractional seconds, so 59.9 s counts as 59.
                sessionSeconds = (int)duration.TotalSeconds;
                if (sessionSeconds > longestSession)
                {
                    longestSession = sessionSeconds;
                }
            }

            // This is the time left before the longest session reaches the interval, clamped at
            // zero. With an interval of 3600 and a longest session of 1000, remaining is 2600.
            // With a longest session of 4000, remaining is 0, not -400.
            int remaining = Math.Max(splitInterval - longestSession, 0);
            // Splitting is enabled only when at least one non-null session exists and the caller
            // asked for it.
            sessionSplitService.Handle(hasSessions && splitEnabled, remaining, splitInterval);
        }

        /// <summary>
        /// Records the end of a capture session
        /// </summary>
        private void RefreshSessionInfo(EventArgs e)
        {
            GetSweepDeviceManager().CaptureSessionClosed();
        }

        /// <summary>
        /// Adds the device menu items and checks the selected device
        /// </summary>
        private void AddDeviceMenuItems(IDeviceConfig selectedConfig)
        {
            var baseDeviceMenuList = GetSelectedDeviceConfigs();

            // With no selected configs, no items are added and no check state is set.
            if (baseDeviceMenuList == null)
            {
                return;
            }

            int numberOfDevicesConnnected = GetSweepDeviceManager().NumberOfDevicesConnected;

            foreach (IDeviceConfig device in GetSelectedDeviceConfigs())
            {
                // The dual-band entry is hidden once more than one device is connected.
                if (numberOfDevicesConnnected > 1 && device.DeviceKey == Constants.DUAL_BAND_DEVICE_KEY)
                {
                    continue;
                }

                ToolStripMenuItem deviceItem = new ToolStripMenuItem(ResolveDeviceName(device.DeviceKey));
                deviceItem.Tag = device.DeviceKey;
                deviceMenu.DropDownItems.Add(deviceItem);
            }

            //Return if no devices are selected
            if (selectedConfig == null)
            {
                return;
            }

            // When the receiver is selected, the item to check is found through the receiver
            // option text instead of the config's key.
            string selectedDeviceKey = chartController.IsReceiverSelected()
                                           ? UIResources.AIRMONITOR_MENU_RECEIVER_OPTION
                                           : selectedConfig.DeviceKey;

            foreach (ToolStripItem item in deviceMenu.DropDownItems)
            {
                ToolStripMenuItem deviceItem = item as ToolStripMenuItem;
                if (deviceItem == null)
                {
                    continue;
                }

                // Items with null Text keep their current check state.
                if (item.Text != null)
                {
                    // Matching is by display text, so any item whose text equals the resolved name
                    // is checked and all others are cleared.
                    deviceItem.Checked = item.Text == ResolveDeviceName(selectedDeviceKey);
                }
            }
        }

        /// <summary>
        /// Moves the selected device to the top of the recent devices and rebuilds the menu
        /// </summary>
        private void HandleDeviceSelection(IDeviceConfig selectedConfig)
        {
            int numOfDevicesConnected = default;

            // The recent list is reordered only for a non-blank key that differs from one reserved
            // key. Otherwise the method goes straight to trimming and rebuilding from the existing
            // active list.
            if (selectedConfig != null
                && !String.IsNullOrWhiteSpace(selectedConfig.DeviceKey)
                && !(selectedConfig.DeviceKey == StringResources.LookupString(35131)))
            {
                // The earlier entry with the same key is removed before inserting at index 0. The
                // selected config then appears once, at the front.
                IDeviceConfig existing = deviceConfigs.FirstOrDefault(config => selectedConfig.DeviceKey.Equals(config.DeviceKey));
                deviceConfigs.Remove(existing);
                deviceConfigs.Insert(0, selectedConfig);
                numOfDevicesConnected = GetSweepDeviceManager().NumberOfDevicesConnected;

                foreach (IDeviceConfig config in deviceConfigs)
                {
                    // Applies the same dual-band rule as AddDeviceMenuItems.
                    if (numOfDevicesConnected <= 1 || !(config.DeviceKey == Constants.DUAL_BAND_DEVICE_KEY))
                    {
                        DeviceIdentifier identifier = GetSweepDeviceManager().ActiveDevice.DeviceIdentifier;
                        if (config.Supports(identifier))
                        {
                            // Adds only configs that support the active device's identifier,
                            // keeping the recent-first order of deviceConfigs.
                            GetActiveDeviceConfigs().Add(config);
                        }
                    }
                }
            }

            // Trims the active list to the configured maximum by repeatedly removing the element
            // at the cap index. If the cap is 5 and there are 7 entries, indexes 5 and 6 are
            // dropped.
            while (GetActiveDeviceConfigs().Count > EmbeddedResources.GetInt32Value(21))
            {
                GetActiveDeviceConfigs().RemoveAt(EmbeddedResources.GetInt32Value(21));
            }

            foreach (IDeviceConfig config in GetActiveDeviceConfigs())
            {
                ToolStripMenuItem deviceItem = new ToolStripMenuItem(ResolveDeviceName(config.DeviceKey));
                deviceItem.Tag = config.DeviceKey;
                deviceMenu.DropDownItems.Add(deviceItem);
            }

            // The separator is added only when at least one active device item was added.
            if (GetActiveDeviceConfigs().Count > 0)
            {
                deviceMenu.DropDownItems.Add(new ToolStripSeparator());
            }
        }

        /// <summary>
        /// Stores the device list setting and refreshes the tab control
        /// </summary>
        private void SaveSettingsOnClose(object sender, EventArgs e)
        {
            GetStringItems().Clear();
            // Writes an empty collection so that the stored list matches the cleared in-memory
            // items.
            appSettings.WriteDefaultSetting<StringCollection>(StringResources.LookupString(35134), new StringCollection());
            RefreshTabControlState();
        }

        private void OnLayoutChanged(EventArgs e)
        {
            RefreshMenus();
        }

        /// <summary>
        /// Changes selected device from menu
        /// </summary>
        private void OnDeviceMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Clicks on separators or other non-menu items are ignored.
            ToolStripMenuItem menuItem = e.ClickedItem as ToolStripMenuItem;
            if (menuItem == null)
            {
                return;
            }

            // The stored value is the display text, not the device key.
            appSettings.WriteDefaultSetting<string>(StringResources.LookupString(35275), e.ClickedItem.Text);
            SaveSelection(ResolveSelectedItem(e.ClickedItem.Text));
            connectedDevicesStatusBar.StatusStripWifiUpdate(e.ClickedItem.Text);
        }

        /// <summary>
        /// Updates the session name bars when a session changes
        /// </summary>
        private void OnSessionInfoChanged(object sender, SingleEventArgs<SweepDeviceSessionInfo> e)
        {
            IDataModel model = GetDataModel();
            SweepDeviceSessionInfo session = e.Value;
            // The model is updated first, so the session reads below see the new data.
            model.UpdateSessionInfo(session);

            // SweepDeviceSessionInfo.NULL marks that no session is selected.
            if (GetDataModel().CurrentSession != SweepDeviceSessionInfo.NULL)
            {
                int currSelectedSessionId = GetDataModel().CurrentSession.SessionId;
                int newSessionId = e.Value.SessionId;
                if (currSelectedSessionId == newSessionId)
                {
                    // The bar is renamed only when the changed session is the one currently shown.
                    sessionNameBar.TextNow(e.Value.SessionName);
                }
            }

            // Handled separately from the current session, so when the same session fills both
            // roles, both bars are updated.
            if (GetDataModel().ComparisonSession != SweepDeviceSessionInfo.NULL
                && GetDataModel().ComparisonSession.SessionId == e.Value.SessionId)
            {
                sessionNameBarAlt.TextNow(e.Value.SessionName);
            }
        }

        /// <summary>
        /// Finds the device config for a device key
        /// </summary>
        private IDeviceConfig FindDeviceConfig(string key, IEnumerable<IDeviceConfig> currentlyAvaliable, IEnumerable<IDeviceConfig> deviceConfigs)
        {
            // Configs that are currently available take precedence over the full list. The result
            // is null when neither list has the key, and key must not be null.
            return currentlyAvaliable.FirstOrDefault(config => key.Equals(config.DeviceKey))
                   ?? deviceConfigs.FirstOrDefault(config => key.Equals(config.DeviceKey));
        }

        /// <summary>
        /// Formats the device name for the drop down menu
        /// </summary>
        private string ResolveDeviceName(string deviceKey)
        {
            string deviceKeyName = DeviceName.Instance.GetDeviceName(deviceKey);
            // Unknown keys fall back to the raw key, so a menu item always has text.
            if (String.IsNullOrEmpty(deviceKeyName))
            {
                deviceKeyName = deviceKey;
            }

            return deviceKeyName;
        }

        /// <summary>
        /// Handles the power state change requests of the system
        /// </summary>
        private void OnPowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                // Power modes other than Suspend and Resume are ignored.
                case PowerModes.Suspend:
                    {
                        SweepDeviceManager manager = GetSweepDeviceManager();
                        manager.Suspend();
                        break;
                    }
                case PowerModes.Resume:
                    {
                        // Drag and notification handling stays off while the devices resume and is
                        // turned back on afterwards.
                        DisableDragAndNotify();
                        GetSweepDeviceManager().Resume();
                        EnableDragAndNotify();
                        break;
                    }
            }
        }
    }
}
