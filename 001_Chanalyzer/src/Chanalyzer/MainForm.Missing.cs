using System;
using System.ComponentModel;
using System.Windows.Forms;
using RalnoVan.Infrastructure.Events;
using TabIconType = RalnoVan.Enum.TabIconType;

namespace Chanalyzer
{
    /// <summary>
    /// Main form methods its other files call but no other file holds, each written from its
    /// callers on the form's own members.
    /// </summary>
    public partial class MainForm
    {
        /// <summary>The tab menu's one-shot subscription to the tab selection (taken off once a tab is chosen).</summary>
        private SubscriptionToken tabSelectedToken;

        /// <summary>
        /// Finds the menu item named (or titled) <paramref name="name"/> anywhere under the menu strip and
        /// checks or unchecks it; a name no item carries changes nothing.
        /// </summary>
        private void FindAndApplyMenuItem(string name, bool apply)
        {
            ToolStripMenuItem item = FindMenuItem(menuStrip.Items, name);
            if (item != null)
            {
                item.Checked = apply;
            }
        }

        private static ToolStripMenuItem FindMenuItem(ToolStripItemCollection items, string name)
        {
            foreach (ToolStripItem item in items)
            {
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem == null)
                {
                    continue;
                }

                if (menuItem.Name == name || menuItem.Text == name)
                {
                    return menuItem;
                }

                ToolStripMenuItem found = FindMenuItem(menuItem.DropDownItems, name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>The tab control's selection changed: the view state follows it.</summary>
        private void RefreshViewState(object sender, EventArgs e)
        {
            UpdateViewState();
        }

        /// <summary>Rebuilds the device menu for the devices listed now (the empty entry when none).</summary>
        private void RefreshDeviceMenus()
        {
            deviceMenu.DropDownItems.Clear();
            BuildDeviceMenu(GetSweepDeviceManager().DeviceCount == 0);
        }

        /// <summary>Enables or disables the sweep devices' hardware toolbar.</summary>
        private void SetSweepDevicesEnabled(bool enabled)
        {
            SetControllerEnabled(enabled);
        }

        /// <summary>Enables or disables the playback controls.</summary>
        private void SetPlaybackActive(bool active)
        {
            playbackUserControl.Enabled = active;
        }

        /// <summary>
        /// The load worker: opens the file handed as the worker's argument in the data model; the result
        /// says whether it opened.
        /// </summary>
        private void OnDataLoadWork(object sender, DoWorkEventArgs e)
        {
            e.Result = GetDataModel().OpenDataModel((string)e.Argument);
        }

        /// <summary>Gives the tabs their icons again from the current image scheme (after the tabs were rebuilt).</summary>
        private void ApplyTabIcons()
        {
            LoadIcons();
        }

        /// <summary>
        /// Puts the detail views on their tabs, in the order of their tab icons (the device finder has its own
        /// panel; the WPF marker table has no host on the form), hands the report builder the views that can
        /// now go into a report, and shows the panels the settings ask for.
        /// </summary>
        private void InitializePanels()
        {
            int position = 0;
            AddTab(GetLearnTabController().ItsView, TabIconType.Learn, ref position);
            AddTab(GetInterfererIdentifierController().ItsManagerView, TabIconType.Interferers, ref position);
            AddTab(summaryHost, TabIconType.Channel, ref position);
            AddTab(ItsWifiTableView, TabIconType.NetworkTable, ref position);
            AddTab(chartElementHost, TabIconType.NetworkGraph, ref position);
            AddTab(GetUtilizationView(), TabIconType.Utilization, ref position);
            AddTab(GetLabTabController().ItsView, TabIconType.Lab, ref position);
            AddTab(GetNotesView(), TabIconType.Notes, ref position);
            AddTab(graphHost, TabIconType.Snapshot, ref position);
            BuildReport();
            UpdatePanelVisibility();
        }

        /// <summary>
        /// Sets the device views up for the sweep devices listed now: the hardware toolbar, the compare
        /// menu and the device menu follow the list, as they do when the list changes.
        /// </summary>
        private void InitializeDeviceViews()
        {
            OnSweepDevicesChanged(GetSweepDeviceManager().Devices);
        }

        /// <summary>Lays the menus out for the state restored from the settings, as a layout change does.</summary>
        private void HandleLayoutCommand()
        {
            OnLayoutChanged(EventArgs.Empty);
        }
    }
}
