/*
 * A Windows Forms toolbar with a play/stop button and a drop-down of wifi adapter names that
 * drives a WifiDeviceManager. On construction it subscribes to the manager's device monitor, and
 * each device change rebuilds the adapter list on the UI thread, reselects an adapter and may
 * start scanning automatically when the AutoStartWiFi setting is on and no database is playing.
 * Clicking the button toggles the scan through the manager, saves the choice in AutoStartWiFi and
 * raises ScanStartedEvent when a scan starts. Reconfigure re-subscribes to the monitor, while Stop
 * and disposal halt scanning and disable the controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using RalnoVan.Diagnostics;
using System.Drawing;
using RalnoVan.Settings;
using RalnoVan.Model.Wifi;

namespace RalnoVan.View
{
    /// <summary>
    /// Allows you to stop, start, and select the wifi device being read.
    /// </summary>
    public class WifiInterfaceSelectorToolstrip : UserControl, IDisposable
    {
        /// <summary>
        /// Lets UpdateInterfaceList pass itself to Invoke when it is called off the UI thread.
        /// </summary>
        public delegate void UpdateInterfaceListHandler();

        /// <summary>
        /// Raised by StartWifiDevice, so it fires both on a user click and on an automatic start
        /// from UpdateInterfaceList.
        /// </summary>
        public RegisteredEventHandler<EventArgs> ScanStartedEvent = new RegisteredEventHandler<EventArgs>();

        /// <summary>
        /// Taken while the drop-down items are cleared and refilled and while SelectAdapter walks
        /// them, so these steps do not interleave.
        /// </summary>
        private object _objectLock = new object();
        private readonly Logger _logger;
        /// <summary>
        /// While true, UpdateInterfaceList never auto-starts a scan and SelectAdapter leaves the
        /// enabled state and button look as they are.
        /// </summary>
        private bool _itsPlayingDatabaseFlag;
        /// <summary>
        /// Both images are loaded once here; StartWifiToolStripButton_UpdateUI swaps the button
        /// between them.
        /// </summary>
        private readonly Bitmap startButton = new Bitmap(Resources.WifiPlay);
        private readonly Bitmap stopButton = new Bitmap(Resources.WifiStop);
        private IContainer components;
        private ToolStrip toolStripMain;
        private ToolStripButton startWifiToolStripButton;
        private ToolStripDropDownButton dropDownButton_Adapters;
        /// <summary>
        /// The manager holds the scan state, the list of interface names and the selected
        /// interface; this control reads and commands it.
        /// </summary>
        private WifiDeviceManager _itsWifiDeviceManager;

        public WifiInterfaceSelectorToolstrip(WifiDeviceManager deviceManager)
        {
            // Set before InitializeMain runs, because that method reads the manager to fill the
            // list.
            _itsWifiDeviceManager = deviceManager;
            _logger = new Logger(this);
            // The designer controls must exist before InitializeMain fills the drop-down.
            InitializeComponent();
            InitializeMain();
        }

        private object _objectLockProperty
        {
            get { return _objectLock; }
            set { _objectLock = value; }
        }

        private Logger _itsLoggerProperty
        {
            get { return _logger; }
        }

        public bool ItsPlayingDatabaseFlag 
        {
            get { return _itsPlayingDatabaseFlag; }
            set { _itsPlayingDatabaseFlag = value; }
        }

        private Bitmap _itsStartWifiButtonProperty 
        {
            get { return startButton; }
        }

        private Bitmap _itsStopWifiButtonProperty 
        {
            get { return stopButton; }
        }

        private WifiDeviceManager _itsWifiDeviceManagerProperty
        {
            get { return _itsWifiDeviceManager; }
            set { _itsWifiDeviceManager = value; }
        }

        /// <summary>
        /// Forwards to the base Dispose, which calls the Dispose(bool) override below with
        /// disposing true.
        /// </summary>
        public void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Enables the start/stop wifi button, and the drop down menu when not scanning
        /// </summary>
        public void EnableControls()
        {
            startWifiToolStripButton.Enabled = true;
            // The adapter can only be changed while no scan is running.
            dropDownButton_Adapters.Enabled = !_itsWifiDeviceManagerProperty.IsScanning;
        }

        public void Reconfigure()
        {
            // Does nothing until the manager reports it is initialized.
            if (!_itsWifiDeviceManagerProperty.IsInitialized)
            { return; }

            // Unsubscribing before subscribing keeps the handler from being attached twice;
            // removing a handler that was never added has no effect.
            ReleaseDeviceMonitorEvents();
            HookupDeviceMonitorEvents();
            UpdateInterfaceList();
        }

        /// <summary>
        /// Leaves both controls disabled; EnableControls turns them back on.
        /// </summary>
        public void Stop()
        {
            if (!_itsWifiDeviceManagerProperty.IsInitialized)
            { return; }

            _itsWifiDeviceManagerProperty.StopScan();
            StartWifiToolStripButton_UpdateUI(false);
            startWifiToolStripButton.Enabled = false;
            dropDownButton_Adapters.Enabled = false;
        }

        private void HookupDeviceMonitorEvents()
        {
            // Without a monitor there is no subscription, so the list only refreshes through
            // Reconfigure or construction.
            if (_itsWifiDeviceManagerProperty.ItsWifiDeviceMonitor != null)
            {
                _itsWifiDeviceManagerProperty.ItsWifiDeviceMonitor.DeviceChangedEvent.ItsEvent += HandleDeviceChanged;
            }
        }

        private void InitializeMain()
        {
            HookupDeviceMonitorEvents();
            UpdateInterfaceList();
        }

        private void HandleDeviceChanged(object sender, EventArgs e)
        {
            UpdateInterfaceList();
        }

        private void HandleAdapterSelection(object sender, ToolStripItemClickedEventArgs e)
        {
            // Only menu items select an adapter; any other clicked item is ignored.
            ToolStripMenuItem item = e.ClickedItem as ToolStripMenuItem;
            if (item != null)
            {
                // The button text serves as the chosen adapter name, and SelectAdapter matches
                // items against it.
                dropDownButton_Adapters.Text = item.Text;
                SelectAdapter();
            }
        }

        private void StartWifiToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                // The branch follows the manager's state, not the button caption.
                if (_itsWifiDeviceManagerProperty.IsScanning)
                {
                    StopWifiDevice();
                }
                else
                {
                    StartWifiDevice();
                }

            }
            catch (NullReferenceException ne)
            {
                _itsLoggerProperty.Warn(ne.Message);
            }
        }

        private void StartWifiDevice()
        {
            _itsWifiDeviceManagerProperty.StartScan();
            StartWifiToolStripButton_UpdateUI(true);
            dropDownButton_Adapters.Enabled = false;

            // Saving true makes later list updates start scanning on their own.
            Settings.Settings.AutoStartWiFi = true;
            ScanStartedEvent.Raise(this, new EventArgs());
        }

        private void StopWifiDevice()
        {
            _itsWifiDeviceManagerProperty.StopScan();
            StartWifiToolStripButton_UpdateUI(false);
            dropDownButton_Adapters.Enabled = true;

            Settings.Settings.AutoStartWiFi = false;
        }

        private void ReleaseDeviceMonitorEvents()
        {
            if (_itsWifiDeviceManagerProperty.ItsWifiDeviceMonitor != null)
            {
                _itsWifiDeviceManagerProperty.ItsWifiDeviceMonitor.DeviceChangedEvent.ItsEvent -= HandleDeviceChanged;
            }
        }

        private void UpdateInterfaceList()
        {
            // Device changes can arrive on another thread; Invoke reruns this method synchronously
            // on the UI thread.
            if (this.InvokeRequired)
            {
                UpdateInterfaceListHandler updater = new UpdateInterfaceListHandler(UpdateInterfaceList);
                Invoke(updater);
                return;
            }

            List<string> _adapterLabelList = _itsWifiDeviceManagerProperty.GetInterfaceNames();

            if (_adapterLabelList.Count >= 1)
            {
                // While the user has the drop-down open, the rebuild is skipped until the next
                // device change.
                if (!dropDownButton_Adapters.Pressed)
                {
                    lock (_objectLockProperty)
                    {
                        dropDownButton_Adapters.DropDownItems.Clear();
                        foreach (string s in _adapterLabelList)
                        {
                            dropDownButton_Adapters.DropDownItems.Add(s);
                        }
                    }

                    // With at least one name added, the arrow is shown.
                    dropDownButton_Adapters.ShowDropDownArrow = (dropDownButton_Adapters.DropDownItems.Count > 0);

                    // Runs before the auto-start check so the caption already reflects the current
                    // scan state when it is compared.
                    SelectAdapter();
                    // Auto-starts only when no database is playing, the caption reads Play (no
                    // scan running) and the saved setting asks for it; for example, with
                    // AutoStartWiFi true the first list that has an adapter starts the scan.
                    if (!ItsPlayingDatabaseFlag
                        && startWifiToolStripButton.Text.Equals(ResourceService.GetString("rss_Msg_Caption_Play"))
                        && Settings.Settings.AutoStartWiFi)
                    {
                        StartWifiDevice();
                    }
                }
            }
            else
            {
                // With no adapters the list is emptied, the localized no-devices text is shown and
                // Stop disables both controls.
                dropDownButton_Adapters.DropDownItems.Clear();
                dropDownButton_Adapters.Text = ResourceService.GetString("rss_Interface_No_Devices_Found");
                Stop();
            }
        }

        /// <summary>
        /// Checks the item whose text matches the button text and which the manager accepts,
        /// unchecking every other item; for example, with the button showing "A" and items "B" and
        /// "C", no item matches, scanning stops and "B" becomes checked and shown.
        /// </summary>
        private void SelectAdapter()
        {
            bool foundItemIndex = false;
            lock (_objectLockProperty)
            {
                foreach (ToolStripMenuItem item in dropDownButton_Adapters.DropDownItems)
                {
                    if (item.Text.Equals(dropDownButton_Adapters.Text))
                    {
                        // A name the manager rejects leaves foundItemIndex false, so the fallback
                        // below runs.
                        if (_itsWifiDeviceManagerProperty.SetSelectedInterface(dropDownButton_Adapters.Text))
                        {
                            item.Checked = true;
                            foundItemIndex = true;
                        } 
                    }
                    else
                    {
                        item.Checked = false;
                    }
                }

            }

            if (!foundItemIndex)
            {
                // Scanning is stopped before the selection moves to another interface.
                _itsWifiDeviceManagerProperty.StopScanning();
                if (dropDownButton_Adapters.DropDownItems.Count > 0)
                {
                    string selectedDevice;
                    lock (_objectLockProperty)
                    {
                        selectedDevice = dropDownButton_Adapters.DropDownItems[0].Text;
                        // The result of this call is not checked; the first item is marked as
                        // selected either way.
                        _itsWifiDeviceManagerProperty.SetSelectedInterface(selectedDevice);
                        ((ToolStripMenuItem)dropDownButton_Adapters.DropDownItems[0]).Checked = true;
                        dropDownButton_Adapters.Text = selectedDevice;
                    }
                }
                else
                {
                    dropDownButton_Adapters.Text = "rss_Interface_No_Devices_Found";
                }
            }
            // During database playback the control states are left as they are.
            if (!ItsPlayingDatabaseFlag)
            {
                dropDownButton_Adapters.Enabled = !_itsWifiDeviceManagerProperty.IsScanning; //Enable if not scanning, disable if scanning
                StartWifiToolStripButton_UpdateUI(_itsWifiDeviceManagerProperty.IsScanning);
            }
        }

        /// <summary>
        /// Toggles the start/stop wifi toolbar buttons.
        /// </summary>
        /// <param name="scanning">If true, then the user scan is already running</param>
        private void StartWifiToolStripButton_UpdateUI(bool scanning)
        {
            // Off the UI thread this returns without changing the button at all.
            if (InvokeRequired)
            { return; }

            // The caption also names the next action: Stop while scanning, Play otherwise.
            if (scanning)
            {
                startWifiToolStripButton.Text = ResourceService.GetString("rss_Wifi_Stop");
                //the picture displayed should be the opposite of the current state
                startWifiToolStripButton.Image = _itsStopWifiButtonProperty;
            }
            else
            {
                startWifiToolStripButton.Text = ResourceService.GetString("rss_Msg_Caption_Play");
                //the picture displayed should be the opposite of the current state
                startWifiToolStripButton.Image = _itsStartWifiButtonProperty;
            }

            // The button can only be clicked once the manager has an interface object, whatever
            // the scan state.
            startWifiToolStripButton.Enabled = (_itsWifiDeviceManagerProperty.ItsAbstractWifiInterface != null);
        }

        protected override void Dispose(bool disposing)
        {
            // Stop ends any running scan, and unsubscribing keeps the monitor from calling into a
            // disposed control.
            if (disposing)
            {
                Stop();
                ReleaseDeviceMonitorEvents();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: both items are right-aligned, the button starts with the Play text and
        /// image, and the drop-down shows "Searching..." until the first list update.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WifiInterfaceSelectorToolstrip));
            this.toolStripMain = new ToolStrip();
            this.startWifiToolStripButton = new ToolStripButton();
            this.dropDownButton_Adapters = new ToolStripDropDownButton();
            this.toolStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripMain
            // 
            this.toolStripMain.AutoSize = false;
            this.toolStripMain.CanOverflow = false;
            this.toolStripMain.Dock = DockStyle.Fill;
            this.toolStripMain.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStripMain.Items.AddRange(new ToolStripItem[] {
            this.startWifiToolStripButton,
            this.dropDownButton_Adapters});
            this.toolStripMain.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.toolStripMain.Location = new System.Drawing.Point(0, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(525, 24);
            this.toolStripMain.TabIndex = 0;
            this.toolStripMain.Text = "Device List";
            // 
            // startWifiToolStripButton
            // 
            this.startWifiToolStripButton.Alignment = ToolStripItemAlignment.Right;
            this.startWifiToolStripButton.AutoSize = false;
            this.startWifiToolStripButton.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.startWifiToolStripButton.Image = global::RalnoVan.Settings.Resources.WifiPlay;
            this.startWifiToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.startWifiToolStripButton.Name = "startWifiToolStripButton";
            this.startWifiToolStripButton.Overflow = ToolStripItemOverflow.Never;
            this.startWifiToolStripButton.Size = new System.Drawing.Size(60, 21);
            this.startWifiToolStripButton.Text = "Play";
            this.startWifiToolStripButton.Click += new System.EventHandler(this.StartWifiToolStripButton_Click);
            // 
            // dropDownButton_Adapters
            // 
            this.dropDownButton_Adapters.Alignment = ToolStripItemAlignment.Right;
            this.dropDownButton_Adapters.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.dropDownButton_Adapters.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.dropDownButton_Adapters.Image = ((System.Drawing.Image)(resources.GetObject("dropDownButton_Adapters.Image")));
            this.dropDownButton_Adapters.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.dropDownButton_Adapters.Name = "dropDownButton_Adapters";
            this.dropDownButton_Adapters.Overflow = ToolStripItemOverflow.Never;
            this.dropDownButton_Adapters.Size = new System.Drawing.Size(127, 21);
            this.dropDownButton_Adapters.Text = "Searching...";
            this.dropDownButton_Adapters.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.dropDownButton_Adapters.ToolTipText = "Searching...";
            this.dropDownButton_Adapters.DropDownItemClicked += new ToolStripItemClickedEventHandler(this.HandleAdapterSelection);
            // 
            // WifiInterfaceSelectorToolstrip
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.toolStripMain);
            this.Name = "WifiInterfaceSelectorToolstrip";
            this.Size = new System.Drawing.Size(525, 24);
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
