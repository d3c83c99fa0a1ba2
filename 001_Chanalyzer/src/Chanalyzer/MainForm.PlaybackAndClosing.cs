/*
 * Covers the main form's playback and shutdown steps along with a few layout, export and tab
 * helpers. Playing a session stops the data player and waits until it reports stopped before the
 * secondary model, chart, Wi-Fi controller and sweep devices take the new session, and only then
 * restarts the player. Closing first asks ConfirmClose and the report builder window whether
 * closing may go ahead; only if both allow it are recording stopped, events unsubscribed, layout
 * and settings saved and the visualization reset. Tabs and their toggle menu items are created in
 * pairs that share the control's text as their key, which lets later code find a tab by name.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Chanalyzer.Helpers;

using RalnoVan;
using RalnoVan.Controller;
using RalnoVan.Enum;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Services;
using RalnoVan.Model.Interface;
using RalnoVan.View;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;
using TabIconType = RalnoVan.Enum.TabIconType;
using PlayerState = RalnoVan.Enum.PlayerState;

namespace Chanalyzer
{
    /// <summary>
    /// The main Analyzer form.
    /// </summary>
    public partial class MainForm : Form
    {
        #region Methods

        /// <summary>
        /// Loads the settings and restores the window layout.
        /// </summary>
        private void RestoreWindowLayout()
        {
            LoadAppSettings();
            CreateDataFoldersSafely();
            SetGripSplitContainer(splitContainer);
            RestoreWindowState();
        }

        /// <summary>
        /// Writes the sweep data report to a file chosen by the user.
        /// </summary>
        private void ExportReport(object sender, EventArgs e)
        {
            // The report is built before the dialog opens, so it is produced even when the user
            // cancels.
            StringBuilder report = BuildSweepDataReport();
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.RestoreDirectory = true;
            saveFileDialog.DefaultExt = StringResources.LookupString(37701);
            saveFileDialog.Filter = StringResources.LookupString(37845);
            saveFileDialog.AddExtension = true;
            if (saveFileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            if (saveFileDialog.FileName.Length <= 0)
            {
                return;
            }
            // StreamWriter with only a path replaces an existing file rather than appending to it.
            using (StreamWriter writer = new StreamWriter(saveFileDialog.FileName))
            {
                writer.Write(report);
            }
        }

        private void HandleFrequencyRange(FrequencyRangeEventArgs e)
        {
            // Only the start and stop frequencies are passed on; the event's device config is not
            // used on this path.
            HandleDeviceCommand(e.StartFrequency, e.StopFrequency);
        }

        /// <summary>
        /// Configures the sweep device for the requested frequency range.
        /// </summary>
        private void ConfigureDevice(FrequencyRangeEventArgs e)
        {
            float stopFrequency = e.StopFrequency;
            float startFrequency = e.StartFrequency;
            IDeviceConfig deviceConfig = e.DeviceConfig;
            string deviceName = deviceConfig != null ? deviceConfig.Name : string.Empty;
            try
            {
                // Paired with the call in the finally block, so drag and notifications come back
                // on after the early return and after any exception.
                DisableDragAndNotify();
                RefreshTabControlState();
                // A span narrower than the embedded minimum is ignored; for example, start 2400
                // and stop 2400 gives a span of 0, which returns without touching the device.
                if (stopFrequency - startFrequency < EmbeddedResources.GetSingleValue(2))
                {
                    return;
                }
                DeviceIdentifier identifier = GetSweepDeviceManager().ActiveDevice.Identifier;
                IDeviceConfig config = deviceConfig;
                if (deviceConfig == null)
                {
                    // With no config in the event, one is built from the active device's
                    // identifier for the requested range, and deviceName stays empty, so the name
                    // block below is skipped.
                    config = identifier.CreateConfig(startFrequency, stopFrequency);
                }
                if (!string.IsNullOrEmpty(deviceName))
                {
                    config.Name = deviceName;
                }
                SelectDevice(config);
                // Tabs are keyed by the control text that AddTab assigns, so this finds a page
                // only if a tab with the stored name was added and is still shown; a null result
                // leaves the selection unchanged.
                TabPage tabPage = tabControl.TabPages[appSettings.ReadDefaultSetting<string>(StringResources.LookupString(37424))];
                if (tabPage != null)
                {
                    tabControl.SelectedTab = tabPage;
                }
            }
            finally
            {
                EnableDragAndNotify();
            }
        }

        /// <summary>
        /// Exchanges the lines of the primary and secondary waterfalls.
        /// </summary>
        private void CopyWaterfallLines()
        {
            WaterfallLineCollection primaryLines = visualizationComponentsStore.PrimaryWaterfall.Lines;
            WaterfallLineCollection secondaryLines = visualizationComponentsStore.SecondaryWaterfall.Lines;
            // The two collections are exchanged by reference, and nothing is copied, so each
            // waterfall ends up showing the other's lines.
            visualizationComponentsStore.PrimaryWaterfall.Lines = secondaryLines;
            visualizationComponentsStore.SecondaryWaterfall.Lines = primaryLines;
        }

        /// <summary>
        /// Handles the playback of a <see cref="ISessionInfo"/>.
        /// </summary>
        /// <param name="session">The session that should be played.</param>
        private void PlaySession(ISessionInfo session)
        {
            if (session == null)
            {
                // A null session is rejected before the player is stopped, so the current playback
                // continues.
                throw new Exception("Cannot import Null session!");
            }
            GetDataPlayer().Stop();
            // Stop may finish asynchronously, so this polls at the embedded interval and blocks
            // the calling thread until the player reports Stopped before any model is changed.
            while (GetDataPlayer().Status.State != PlayerState.Stopped)
            {
                Thread.Sleep(EmbeddedResources.GetInt32Value(26));
            }
            GetSecondaryDataModel().SetDevices(session.Devices);
            chartController.HandleSessionChanged(session);
            RefreshSessionView(true);
            GetWifiController().Reset();
            // Sessions with sweep devices enable the hardware toolbar and hand their devices to
            // the sweep manager; sessions without them disable the toolbar and only update panel
            // visibility.
            if (GetDataModel().CurrentSession.HasSweepDevices)
            {
                SetControllerEnabled(true);
                GetSweepDeviceManager().SetDevices(GetDataModel().CurrentSession.Devices);
                UpdateDeviceSelection();
            }
            else
            {
                SetControllerEnabled(false);
                UpdatePanelVisibility();
            }
            bool hasCheckedMenuItem = HasCheckedMenuItem();
            // The player restarts only after the models, chart and controllers have the new
            // session.
            PlayerStarter.StartPlayer(GetDataPlayer(), GetWifiDeviceManager(), GetDataModel(), new CurrentDateTimeProvider(), hasCheckedMenuItem);
            UpdateMenuState(false);
        }

        private void SetControllerEnabled(bool enabled)
        {
            // When called from a non-UI thread, the call is marshalled back onto the form's thread
            // through Invoke, which waits for it, because the toolbar may only be touched there.
            if (InvokeRequired)
            {
                Invoke(new StatusFlagHandler(SetControllerEnabled), new object[] { enabled });
                return;
            }
            hardwareConfigurationController.HardwareToolStrip.Enabled = enabled;
        }

        private void HandleFormClosing(object sender, FormClosingEventArgs e)
        {
            // ConfirmClose returns true to cancel, and because of short-circuiting the report
            // builder is asked only when ConfirmClose lets closing go ahead.
            if (ConfirmClose() || !GetReportBuilderWindow().CanClose())
            {
                e.Cancel = true;
                return;
            }
            SaveSelectedTab();
            // An active recording is stopped before events are unsubscribed and the visualization
            // is reset.
            if (sweepDeviceComponentsStore.IsRecording)
            {
                sweepDeviceComponentsStore.StopRecording();
            }
            UnsubscribeFromEvents();
            overviewUnit.SaveLayout();
            DismissWelcome();
            ResetVisualization();
            Holder014.Flush(Holder002.GetLog(Holder001.GetInstance()));
            CreateDataFolders();
            EnsureDataDirectories();
            Placeholder();
        }

        private void ResetVisualization()
        {
            visualizationComponentsStore.Reset();
        }

        private void DismissWelcome()
        {
            // Clears a stored flag so the setting reads false on the next start, then saves the
            // settings.
            appSettings.WriteDefaultSetting<bool>(StringResources.LookupString(37532), false);
            SharedHolder028.Save(Holder100.GetInstance());
        }

        /// <summary>
        /// Asks the user whether to save the session before closing.
        /// </summary>
        /// <returns>True if closing should be cancelled.</returns>
        private bool ConfirmClose()
        {
            // Without an interactive user the session is saved to the command-line path without
            // asking, and closing is never cancelled.
            if (!CommandLineSession.IsInteractive)
            {
                SaveSessionToFile(CommandLineSession.SaveFilePath);
                CommandLineSession.SaveFilePath = "";
                return false;
            }
            bool askOnClose = appSettings.ReadDefaultSetting<bool>(StringResources.LookupString(37545));
            // The prompt appears only when the ask-on-close setting is on, the model is unsaved
            // and the longest session spans more than zero seconds; a session of 0 seconds closes
            // silently.
            bool shouldAsk = askOnClose && !GetDataModel().IsSaved;
            bool hasData;
            if (GetDataModel().CurrentSession != null)
            {
                TimeSpan sessionSpan = DataModelExtensions.GetLongestSessionTimeSpan(GetDataModel());
                hasData = sessionSpan.TotalSeconds > 0;
            }
            else
            {
                hasData = false;
            }
            if (!(shouldAsk && hasData))
            {
                return false;
            }

            SaveFileCloseDialog dialog = new SaveFileCloseDialog(appSettings.ReadDefaultSetting<bool>(StringResources.LookupString(37545)));
            dialog.ShowDialog();
            int saveClicked = dialog.SaveClicked;
            // A value of 0 cancels the close; 1 goes through the save dialog; any other value
            // closes without saving.
            if (saveClicked == 0)
            {
                return true;
            }
            if (saveClicked == 1)
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.RestoreDirectory = true;
                saveFileDialog.DefaultExt = StringResources.LookupString(37565);
                saveFileDialog.Filter = StringResources.LookupString(38209);
                saveFileDialog.AddExtension = true;
                // Dismissing the file dialog, choosing no name or a failed save cancels the close,
                // so unsaved data is not lost.
                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return true;
                }
                if (saveFileDialog.FileName.Length <= 0)
                {
                    return true;
                }
                if (!SaveSessionToFile(saveFileDialog.FileName))
                {
                    return true;
                }
            }

            // Reached after a successful save or when the user chooses not to save; the dialog's
            // ask-on-close choice is stored in both cases.
            appSettings.WriteDefaultSetting<bool>(StringResources.LookupString(37545), dialog.AskOnClose);
            CommandLineSession.SaveFilePath = "";
            return false;
        }

        /// <summary>
        /// Puts the control on a new tab page and adds a menu item for it.
        /// </summary>
        private void AddTab(Control control, TabIconType iconType, ref int position)
        {
            TabPage tabPage = new TabPage();
            // The icon type's numeric value serves directly as the index into the tab control's
            // image list.
            tabPage.ImageIndex = (int)iconType;
            tabPage.Name = control.Text;
            tabPage.Text = control.Text;
            tabPage.Controls.Add(control);
            control.Dock = DockStyle.Fill;

            ToolStripMenuItem menuItem = new ToolStripMenuItem(string.Format(StringResources.LookupString(38260), control.Text), null, new EventHandler(OnMenuItemClicked));
            menuItem.Checked = true;
            menuItem.Name = control.Text;
            // Position is passed by reference and increased on each call, so successive tabs get
            // consecutive slots; with position 3, this tab stores 3 and the caller's value becomes
            // 4.
            menuItem.Tag = new RalnoVan.Helper.ToggledTab(tabPage, position++);
            menuItem.CheckOnClick = true;
            // Any earlier item with the same name is removed first, so adding the same control
            // text again leaves a single menu item.
            AddMenuItemIfMissing(menuItem.Name);
            dataMenu.DropDownItems.Add(menuItem);

            // A control whose text is in the stored list gets an unchecked menu item and no tab
            // page, so it starts hidden but can be toggled on from the menu.
            if (GetStringItems().Contains(control.Text))
            {
                menuItem.Checked = false;
                return;
            }
            tabControl.TabPages.Add(tabPage);
        }

        private void AddMenuItemIfMissing(string name)
        {
            // When no item has this key there is nothing to remove.
            if (!dataMenu.DropDownItems.ContainsKey(name))
            {
                return;
            }
            dataMenu.DropDownItems.RemoveByKey(name);
        }

        protected virtual long GetFileSize(string filename)
        {
            // FileInfo.Length throws for a missing file instead of returning zero; the method is
            // virtual, so derived classes can override it.
            return new System.IO.FileInfo(filename).Length;
        }

        #endregion
    }
}
