/*
 * Keeps the session and device menus, the temporary data folders and the window placement in step
 * with the stored application settings. The saved-sessions dropdown is rebuilt from a stored name
 * list, and UpdateSavedSessions moves a name to the front of that list before rebuilding it. A
 * click in the device menu is matched against command tags in a fixed order, and any other tag is
 * taken as a device name and passed to SelectDevice. SelectDevice stores the last session, then
 * activates the device with drag and notifications switched off, then raises an event.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RalnoVan.Diagnostics;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.Resources;
using RalnoVan.WiSpy.Interfaces;

namespace Chanalyzer
{
    public partial class MainForm : Form
    {
        private void PopulateSavedSessions(ToolStripDropDownItem dropdown)
        {
            // Display numbers start at 1, so the names ["A","B"] give the items "1. A" and "2. B",
            // tagged "A" and "B".
            int sessionNo = 1;
            dropdown.DropDownItems.Clear();
            StringCollection storeNames = appSettings.ReadDefaultSetting<StringCollection>(Constants.DATA_STORE_KEY_NAME);
            // When no list is stored yet, a list holding only the default key is written, but no
            // items are added on this call and Enabled is left unchanged.
            if (storeNames == null)
            {
                appSettings.WriteDefaultSetting<StringCollection>(Constants.DATA_STORE_KEY_NAME, new StringCollection
                    {
                        Constants.DEFAULT_DATA_STORE_KEY
                    });
            }
            else
            {
                foreach (string name in appSettings.ReadDefaultSetting<StringCollection>(Constants.DATA_STORE_KEY_NAME))
                {
                    ToolStripMenuItem toolStripItem = new ToolStripMenuItem(string.Format("{0}. {1}", sessionNo++, name));
                    toolStripItem.Tag = name;
                    toolStripItem.DisplayStyle = ToolStripItemDisplayStyle.Text;
                    dropdown.DropDownItems.Add(toolStripItem);
                }
                // The dropdown is disabled when the stored list exists but is empty.
                dropdown.Enabled = (dropdown.DropDownItems.Count > 0);
            }
        }

        /// <summary>
        /// Moves a name to the front and caps the list at the stored count, for example
        /// ["A","B","C"] with a limit of 3 and the new name "D" gives ["D","A","B"].
        /// </summary>
        private void UpdateSavedSessions(string sessionName)
        {
            StringCollection updatedSessions = appSettings.ReadDefaultSetting<StringCollection>(Constants.DATA_STORE_KEY_NAME);
            // Remove drops only the first match, so an existing name is moved to the front rather
            // than duplicated.
            updatedSessions.Remove(sessionName);
            updatedSessions.Insert(0, sessionName);
            // At most one entry is trimmed per call, so a list already over the limit only shrinks
            // by one each time.
            if (updatedSessions.Count > appSettings.ReadDefaultSetting<int>(Constants.DATA_STORE_COUNT_KEY))
            {
                updatedSessions.RemoveAt(updatedSessions.Count - 1);
            }
            PopulateSavedSessions(savedSessionsMenuItem);
        }

        private void OnErrorMessage(ErrorMessageEventArgs e)
        {
            this.ShowErrorMessage(e);
        }

        /// <summary>
        /// Matches against the library's configs with DeviceConfigComparer, not by reference.
        /// </summary>
        private bool ContainsDevice(IDeviceConfig device)
        {
            return this.GetSweepDeviceManager().DeviceLibrary.DeviceConfigs.Values.Contains(device, new DeviceConfigComparer());
        }

        private void SaveLastSession(IDeviceConfig device)
        {
            if (device == null)
            {
                return;
            }
            // The name is stored only for devices found in the device library.
            if (this.ContainsDevice(device))
            {
                appSettings.WriteDefaultSetting<string>(RalnoVan.Resources.Constants.LAST_SAVED_SESSION_NAME, device.Name);
            }
        }

        private void SelectDevice(IDeviceConfig device)
        {
            if (device == null)
            {
                return;
            }
            // Acquisition state receives true only when the device name equals the dual-band key.
            this.ApplyAcquisitionState(string.Equals(device.Name, RalnoVan.Resources.Constants.DUAL_BAND_DEVICE_KEY));
            this.SaveLastSession(device);
            try
            {
                // The finally block turns drag and notifications back on even if SetActiveDevice
                // throws, and in that case the event below is not raised.
                this.DisableDragAndNotify();
                this.GetSweepDeviceManager().SetActiveDevice(device, null);
            }
            finally
            {
                this.EnableDragAndNotify();
            }
            this.eventArgsHandler.Raise(this, EventArgs.Empty);
        }

        private void RefreshDevices()
        {
            // Clears the list that GetSelectedDeviceConfigs returns in place, then gives the
            // active configs a new empty list and empties the device menu.
            List<IDeviceConfig> selectedDevices = this.GetSelectedDeviceConfigs();
            if (selectedDevices != null)
            {
                this.GetSelectedDeviceConfigs().Clear();
            }
            this.RefreshSessionsMenu();
        }

        private void RefreshSessionsMenu()
        {
            this.SetActiveDeviceConfigs(new List<IDeviceConfig>());
            this.deviceMenu.DropDownItems.Clear();
        }

        private void OnSessionMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            ToolStripDropDown dropDown = this.deviceMenu.DropDown;
            // The dropdown is closed before any command runs, so a command that opens a dialog
            // does not leave the menu open.
            dropDown.Close();
            ToolStripMenuItem toolStripMenuItem = e.ClickedItem as ToolStripMenuItem;
            // Items that are not menu items, or that carry no tag, are ignored.
            if (toolStripMenuItem == null || toolStripMenuItem.Tag == null)
            {
                return;
            }
            if (Equals(toolStripMenuItem.Tag, Constants.NEW_SESSION_TAG))
            {
                this.RunMenuCommand();
                return;
            }
            if (Equals(toolStripMenuItem.Tag, Constants.SWAP_SESSION_TAG))
            {
                this.eventAggregator.GetEvent<SwapActiveSessionEvent>().Publish(EventArgs.Empty);
                return;
            }
            if (Equals(toolStripMenuItem.Tag, Constants.RESCAN_DEVICES_TAG))
            {
                this.GetSweepDeviceManager().RescanDevices();
                return;
            }
            // Inverts the stored flag, applies it, writes it back and mirrors it in the item's
            // check mark.
            if (Equals(toolStripMenuItem.Tag, Constants.SPLIT_SESSIONS_TAG))
            {
                bool split = !appSettings.ReadDefaultSetting<bool>(StringResources.LookupString(35213));
                this.SplitSessions(split);
                appSettings.WriteDefaultSetting<bool>(StringResources.LookupString(35213), split);
                toolStripMenuItem.Checked = split;
                return;
            }
            // Any other tag is treated as a device name and looked up among the selected and
            // active configs.
            this.SelectDevice(this.FindDeviceConfig((string)toolStripMenuItem.Tag, this.GetSelectedDeviceConfigs(), this.GetActiveDeviceConfigs()));
        }

        private void RunMenuCommand()
        {
            // Nothing happens when ConfirmClose returns true, otherwise the state is reset and the
            // live data model is switched in.
            if (this.ConfirmClose())
            {
                return;
            }
            this.UpdateMenuState(true);
            this.RefreshAnalyzerState();
            this.Text = appSettings.ReadDefaultSetting<string>(StringResources.LookupString(35228));
            this.ApplyAnalyzerState();
            this.UpdateViewState();
            this.SwitchDataModelType(DataModelType.Live);
            this.RefreshTabControlState();
        }

        private static string GetDataFolderPath()
        {
            // Builds the temp path plus two segments, each followed by a separator, so the result
            // ends with a separator.
            return string.Concat(new string[]
            {
                Path.GetTempPath(),
                StringResources.LookupString(35244),
                Path.DirectorySeparatorChar.ToString(),
                StringResources.LookupString(35257),
                Path.DirectorySeparatorChar.ToString()
            });
        }

        /// <summary>
        /// Only deletes the folder tree. Each listed failure is logged and swallowed, including a
        /// missing folder, which arrives as DirectoryNotFoundException.
        /// </summary>
        private void CreateDataFolders()
        {
            try
            {
                Directory.Delete(GetDataFolderPath(), true);
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.Error(StringResources.LookupString(35263), ex);
            }
            catch (ArgumentNullException ex)
            {
                Log.Error(StringResources.LookupString(34829), ex);
            }
            catch (PathTooLongException ex)
            {
                Log.Error(StringResources.LookupString(35027), ex);
            }
            catch (DirectoryNotFoundException ex)
            {
                Log.Error(StringResources.LookupString(34985), ex);
            }
            catch (IOException ex)
            {
                Log.Error(StringResources.LookupString(35588), ex);
            }
            catch (ArgumentException ex)
            {
                Log.Error(StringResources.LookupString(35795), ex);
            }
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            this.Activate();
        }

        private void SetDisplayEnabled(bool enabled)
        {
            // Disabling the display collapses the second panel of the split container.
            this.GetGripSplitContainer().Panel2Collapsed = !enabled;
        }

        private void ApplyMenuSettings()
        {
            // The check mark is the inverse of the stored flag.
            this.darkThemeMenuItem.Checked = !appSettings.ReadDefaultSetting<bool>(StringResources.LookupString(35749));
            this.displayMenuItem.Text = string.Format(StringResources.LookupString(35770), appSettings.ReadDefaultSetting<string>(StringResources.LookupString(35396)));
            // Checked only when the stored value equals 2.
            this.helpMenuItem.Checked = appSettings.ReadDefaultSetting<int>(StringResources.LookupString(35412)) == 2;
        }

        private static string GetTemporaryFolderPath()
        {
            return string.Concat(new string[]
            {
                Path.GetTempPath(),
                StringResources.LookupString(35426),
                Path.DirectorySeparatorChar.ToString(),
                StringResources.LookupString(35439),
                Path.DirectorySeparatorChar.ToString()
            });
        }

        /// <summary>
        /// Gives an empty temporary folder: an existing folder is deleted with its contents, and
        /// delete failures are only logged.
        /// </summary>
        private void CreateDataFoldersSafely()
        {
            try
            {
                if (Directory.Exists(GetTemporaryFolderPath()))
                {
                    Directory.Delete(GetTemporaryFolderPath(), true);
                }
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.Error(StringResources.LookupString(35445), ex);
            }
            catch (ArgumentNullException ex)
            {
                Log.Error(StringResources.LookupString(35445), ex);
            }
            catch (PathTooLongException ex)
            {
                Log.Error(StringResources.LookupString(35445), ex);
            }
            catch (DirectoryNotFoundException ex)
            {
                Log.Error(StringResources.LookupString(35445), ex);
            }
            catch (IOException ex)
            {
                Log.Error(StringResources.LookupString(35445), ex);
            }
            catch (ArgumentException ex)
            {
                Log.Error(StringResources.LookupString(35445), ex);
            }
            finally
            {
                // Runs even when the delete failed, and CreateDirectory does nothing to a folder
                // that already exists, so the folder is present afterward unless this call throws.
                Directory.CreateDirectory(GetTemporaryFolderPath());
            }
        }

        private void SetMenuVisibility(bool visible)
        {
            // Calls from other threads are sent back to the UI thread through Invoke with the same
            // argument.
            if (this.InvokeRequired)
            {
                this.Invoke(new StatusFlagHandler(SetMenuVisibility), new object[] { visible });
                return;
            }
            // The channel item is only enabled or disabled, while the diagnostics item is also
            // shown or hidden.
            this.channelMenuItem.Enabled = visible;
            this.diagnosticsMenuItem.Enabled = this.diagnosticsMenuItem.Visible = visible;
            this.channelMenuItem.AutoSize = true;
            this.diagnosticsMenuItem.AutoSize = true;
        }

        /// <summary>
        /// Saves the location of the Main Window while it is in its normal state.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveWindowLocation(object sender, EventArgs e)
        {
            // Only a Normal window's position is stored, so positions taken while maximized or
            // minimized do not replace the restore position.
            if (WindowState == FormWindowState.Normal)
            {
                appSettings.WriteDefaultSetting<System.Drawing.Point>(Constants.LOCATION, Location);
            }

        }

        /// <summary>
        /// Handles Resize event of the Main Window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaveWindowSize(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Normal)
            {
                // Only a Normal window's size is stored, for the same reason as the location.
                appSettings.WriteDefaultSetting<System.Drawing.Size>(Constants.SIZE, Size);
            }

            // Save the windows state here, 
            // to make sure normal sizes are 
            // separate from maximized sizes.
            if (WindowState != FormWindowState.Minimized)
            {
                // Minimized is never stored, so the next start uses the last Normal or Maximized
                // state.
                appSettings.WriteDefaultSetting<FormWindowState>(Constants.WINDOW_STATE_SETTING, WindowState);
            }
        }

        private void Placeholder()
        {
        }
    }
}
