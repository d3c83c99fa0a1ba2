/*
 * Handles the main form's session saving, tab selection, report-builder and range-selector menu
 * actions, and startup menu state, mostly by reading and writing application settings and
 * publishing events through the event aggregator. Saving runs through one path: Save falls back to
 * the Save As style export dialog when no current path exists, and both end in SaveSessionToFile,
 * which clears the unsaved flag and records the path only after a successful write. Tab selection
 * looks up tabs by their displayed text and falls back to a stored tab name, then to the first
 * tab. RefreshSessionView and UpdateStartupMenuState re-run themselves on the UI thread when
 * called from another thread.
 */
namespace Chanalyzer
{
    using RalnoVan.Controller;
    using RalnoVan.Diagnostics;
    using RalnoVan.Enum;
    using RalnoVan.Event;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.Model.Interface;
    using RalnoVan.ReportBuilder.Event;
    using RalnoVan.SweepDeviceBase.Models;
    using RalnoVan.View;
    using System;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// This is the main form which contains all the functionality for Chanalyzer 5
    /// </summary>
    public partial class MainForm : Form
    {
        private void RefreshSessionView(bool showDataWindow = true)
        {
            SweepDeviceSessionInfo activeSession;
            // Invoke runs this method again on the UI thread with the same argument and waits for
            // it, so the refresh below only ever touches controls from that thread.
            if (this.InvokeRequired == true)
            {
                this.Invoke(new ActivityFlagHandler(RefreshSessionView), new object[] { showDataWindow });
                return;
            }

            // Zero or one connected device both count as single-device, e.g. DeviceCount 1 gives
            // true and 2 gives false.
            bool isSingleDevice = GetSweepDeviceManager().DeviceCount < 2;
            activeSession = chartController.GetActiveSessionInfo(isSingleDevice);
            GetInterfererIdentifierController().Refresh();
            GetBluetoothIdentifierController().Refresh();
            GetOutlineController().Refresh();
            if (showDataWindow)
            {
                GetDataWindow().Refresh();
            }

            // The channel table is limited to the active session's frequency span, so it follows
            // whatever session the chart controller reports as active.
            GetChannelTableController().Update(activeSession.StartFrequency, activeSession.StopFrequency);
            UpdateMenuState(false);
        }

        #region Construct Report Builder UI
        private void OnCreateNewReportClicked(object sender, EventArgs e)
        {
            eventAggregator.GetEvent<CreateNewReportEvent>().Publish(ReportBuilderParameters.ReportBuilderEnum.Chan);
        }

        private void OnClearFilterClicked(object sender, EventArgs e)
        {
            OpenReport(string.Empty);
        }

        private void OnAddReportBlockClicked(object sender, EventArgs e)
        {
            string programName = ((ToolStripMenuItem)sender).Tag.ToString();
            eventAggregator.GetEvent<AddNewReportBlockEvent>().Publish(programName);
            ReportBuildingFacade.ShowReportBuilder(this);
        }
        #endregion

        private void OnRangeSelectorClicked(object sender, EventArgs e)
        {
            var programName = ((ToolStripMenuItem)sender).Tag.ToString();
            // The menu item's Tag text picks the selector mode by matching one of three menu
            // strings; a Tag matching none of them publishes no event.
            if (programName.Equals(ResourceStrings.Wifi.ThreeChannelAnalysisTipMenu))
            {
                eventAggregator.GetEvent<RangeSelectorEvent>().Publish(RangeSelectorModeEnum.Selector3);
            }
            else if (programName.Equals(ResourceStrings.Wifi.FourChannelAnalysisTipMenu))
            {
                eventAggregator.GetEvent<RangeSelectorEvent>().Publish(RangeSelectorModeEnum.Selector4);
            }
            else if (programName.Equals(ResourceStrings.Wifi.FiveChannelAnalysisTipMenu))
            {
                eventAggregator.GetEvent<RangeSelectorEvent>().Publish(RangeSelectorModeEnum.Selector5);
            }
        }

        private void OnAutoSaveToggled(object sender, EventArgs e)
        {
            // The check state is flipped first so that the value written to settings is the new
            // state, not the old one.
            autoSaveMenuItem.Checked = !autoSaveMenuItem.Checked;
            this.appSettings.WriteDefaultSetting<bool>(StringResources.LookupString(38815), autoSaveMenuItem.Checked);
        }

        private void SaveSelectedTab()
        {
            // With no selected tab nothing is written, so the previously stored tab name is kept.
            if (this.tabControl.SelectedTab != null)
            {
                this.appSettings.WriteDefaultSetting<string>(StringResources.LookupString(38835), this.tabControl.SelectedTab.Text);
            }
        }

        private void OnExportClicked(object sender, EventArgs e)
        {
            var saveDialog = new SaveFileDialog();
            saveDialog.AddExtension = true;
            saveDialog.Filter = StringResources.LookupString(38464);
            saveDialog.DefaultExt = StringResources.LookupString(38468);
            saveDialog.OverwritePrompt = true;

            // Only an OK result with a non-empty file name saves; cancelling leaves CurrentPath
            // and the session untouched.
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                if (saveDialog.FileName.Length > 0)
                {
                    // CurrentPath is set before the write, so later Save clicks target this file
                    // whether or not this write succeeds.
                    SessionFileInfo.CurrentPath = saveDialog.FileName;
                    SaveSessionToFile(SessionFileInfo.CurrentPath);
                }
            }
        }

        private void OnSaveClicked(object sender, EventArgs e)
        {
            // With no current path yet, Save behaves like export and asks for a file name first.
            if (string.IsNullOrEmpty(SessionFileInfo.CurrentPath))
            {
                OnExportClicked(sender, e);
                return;
            }

            SaveSessionToFile(SessionFileInfo.CurrentPath);
        }

        /// <summary>
        /// Writes the current session store to filePath. When SaveAs reports failure, the error
        /// message is shown and the session stays unsaved and off the saved-session list; the result
        /// says whether it was written.
        /// </summary>
        private bool SaveSessionToFile(string filePath)
        {
            bool saved = GetDataModel().SessionStore.Connection.SaveAs(filePath);
            if (!saved)
            {
                ShowErrorMessage(new ErrorMessageEventArgs(StringResources.LookupString(38523), StringResources.LookupString(38427)));
                return false;
            }

            // The unsaved flag is cleared and the path recorded only on this success path; a
            // failed write returns earlier with both unchanged.
            SessionFileInfo.HasUnsavedChanges = false;
            UpdateSavedSessions(filePath);
            return true;
        }

        private void OnSessionManagerClicked(object sender, EventArgs e)
        {
            // Only a SessionManagerController sender is handled; any other sender is ignored.
            SessionManagerController controller = sender as SessionManagerController;
            if (controller == null)
            {
                return;
            }

            // Playing the selected session is bracketed by turning drag and notify off and back
            // on.
            DisableDragAndNotify();
            SweepDeviceSessionInfo sessionInfo = controller.SelectedSessionInfo;
            PlaySession(sessionInfo);
            EnableDragAndNotify();
            // A session with data refreshes the whole view state, while an empty session only
            // updates the menus.
            if (sessionInfo.HasData)
            {
                UpdateViewState();
                return;
            }

            UpdateMenuState();
        }

        private void SelectTab(string tabName = null)
        {
            int index;
            int savedIndex;
            // Without tabs there is nothing to select, and SelectedTab below would have no page to
            // focus.
            if (this.tabControl.TabCount == 0)
            {
                return;
            }

            string lastTab = this.appSettings.ReadDefaultSetting<string>(StringResources.LookupString(38444));
            // The stored tab name gives the fallback index, or 0 when it is missing or no tab
            // carries that text.
            int defaultIndex = FindTabIndex(lastTab, out savedIndex) ? savedIndex : 0;

            // When the session flag is set and no tab was requested, the default tab is preferred;
            // otherwise the requested name is tried. Example: tabs "A" and "B", stored "B",
            // requested "C" gives index 1.
            if (GetSessionFlag() && (tabName == null))
            {
                if (!FindTabIndex(ProjectConstants.DefaultTabName, out index))
                {
                    index = defaultIndex;
                }
            }
            else
            {
                if (!FindTabIndex(tabName, out index))
                {
                    index = defaultIndex;
                }
            }

            this.tabControl.SelectedIndex = index;
            this.tabControl.SelectedTab.Focus();
        }

        private bool FindTabIndex(string tabName, out int index)
        {
            // The out index only means something when true is returned; after a full failed scan
            // it equals TabCount, and callers replace it.
            index = 0;
            if (tabName == null)
            {
                return false;
            }

            int count = this.tabControl.TabCount;
            TabControl.TabPageCollection pages = this.tabControl.TabPages;
            for (; index < count; index++)
            {
                // The match is on the tab's displayed text with an exact, case-sensitive
                // comparison, and the first matching tab wins.
                if (string.Equals(pages[index].Text, tabName))
                {
                    return true;
                }
            }

            return false;
        }

        private void RefreshOverview()
        {
            overviewUnit.Refresh();
        }

        #region Settings Management

        private void RestoreSplitterPosition()
        {
            splitContainer.SplitterHeight = appSettings.ReadDefaultSetting<float>(StringResources.LookupString(38461));
        }

        private void UpdatePinnedItems(bool enabled)
        {
            // A missing stored collection is treated as empty, so both items are applied.
            StringCollection pinnedItems = appSettings.ReadDefaultSetting<StringCollection>(StringResources.LookupString(38611));
            if (pinnedItems == null)
            {
                pinnedItems = new StringCollection();
            }

            // When enabling, only items not already in the stored list are applied; when
            // disabling, both items are always applied.
            if (!enabled || !pinnedItems.Contains(ProjectConstants.PinnedPrimaryItem))
            {
                FindAndApplyMenuItem(ProjectConstants.PinnedPrimaryItem, enabled);
            }

            if (!enabled || !pinnedItems.Contains(ProjectConstants.PinnedSecondaryItem))
            {
                FindAndApplyMenuItem(ProjectConstants.PinnedSecondaryItem, enabled);
            }
        }

        private void UpdateStartupMenuState()
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new NotifyHandler(UpdateStartupMenuState));
                return;
            }

            // Both branches disable the display; with sessions loaded the startup items are
            // enabled and the default tab item and side panel are also applied, and LoadSettings
            // runs before rather than after UpdateStartupItems.
            if (GetDataModel().Sessions.Any())
            {
                SetDisplayEnabled(false);
                LoadSettings(true);
                UpdateStartupItems(true);
                FindAndApplyMenuItem(ProjectConstants.DefaultTabName, true);
                ShowSidePanel();
            }
            else
            {
                SetDisplayEnabled(false);
                UpdateStartupItems(false);
                LoadSettings(false);
            }

            ClearMenuChecks();
            wifiAdapterMenuItem.Enabled = false;
            ApplyAcquisitionState(GetSweepDeviceManager().IsAcquiring);
            // Pause is disabled after ApplyAcquisitionState, so it ends up disabled whatever that
            // call set.
            pauseMenuItem.Enabled = false;
        }

        private void OpenSessionFile(string filePath)
        {
            // The flag is set before the data model change, so anything reading GetSessionFlag
            // during that change, such as SelectTab, already sees an opened session file.
            SetSessionFlag(true);
            OnDataModelChanged(filePath, false);
        }

        private void UpdateStartupItems(bool enabled)
        {
            StringCollection startupItems = appSettings.ReadDefaultSetting<StringCollection>(StringResources.LookupString(38620));
            if (startupItems == null)
            {
                startupItems = new StringCollection();
            }

            // Same rule as pinned items: enabling skips items already in the stored startup list,
            // while disabling applies both.
            if (!enabled || !startupItems.Contains(ProjectConstants.StartupPrimaryItem))
            {
                FindAndApplyMenuItem(ProjectConstants.StartupPrimaryItem, enabled);
            }

            if (!enabled || !startupItems.Contains(ProjectConstants.StartupSecondaryItem))
            {
                FindAndApplyMenuItem(ProjectConstants.StartupSecondaryItem, enabled);
            }
        }

        #endregion
    }
}
