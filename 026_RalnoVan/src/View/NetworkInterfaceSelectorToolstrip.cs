/*
 * A toolbar control lists the wireless interfaces reported by the NetworkManager singleton in a
 * drop-down and starts or stops its network scanner with one Start/Stop button. Initialize must be
 * called after construction: it initializes the manager, then keeps the list current either by
 * polling every five seconds on XP or through interface arrival and removal events, and may start
 * a scan at once. Each list rebuild reapplies the selection, which passes the chosen description
 * to the manager or falls back to the first item. Scan changes update the button and raise
 * NetworkScanStartEvent or NetworkScanStopEvent.
 */
using System;
using System.Drawing;
using System.Timers;
using System.Windows.Forms;
using ManagedWifi;
using RalnoVan.Properties;
using RalnoVan.Model;
using RalnoVan.Model.WiFi;
using Timer=System.Timers.Timer;

namespace RalnoVan.View
{
    public sealed partial class NetworkInterfaceSelectorToolstrip : UserControl
    {
        #region Signals

        /// <summary>
        /// Lets UpdateInterfaceList pass itself to Invoke when called off the UI thread.
        /// </summary>
        public delegate void UpdateInterfaceListHandler();

        #endregion

        /// <summary>
        /// Copied once from resources and swapped onto the scan button as it switches between Start
        /// and Stop.
        /// </summary>
        private readonly Bitmap _myStartImage = new Bitmap(Resources.wifiPlay);
        private readonly Bitmap _myStopImage = new Bitmap(Resources.wifiStop);

        public NetworkInterfaceSelectorToolstrip()
        {
            InitializeComponent();
            // When the control is disposed, this runs the class's own parameterless Dispose, which
            // stops scanning and removes the timer and WLAN client handlers.
            Disposed += (sender, e) => Dispose();
        }

        private Bitmap MyStartImage
        {
            get { return _myStartImage; }
        }

        private Bitmap MyStopImage
        {
            get { return _myStopImage; }
        }

        /// <summary>
        /// Created only on XP in Initialize and null otherwise, which Dispose checks before using
        /// it.
        /// </summary>
        private Timer MyTimer { get; set; }

        public event EventHandler<EventArgs> NetworkScanStopEvent;

        private void InvokeNetworkScanStopEvent()
        {
            if (NetworkScanStopEvent != null)
            {
                NetworkScanStopEvent.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler<EventArgs> NetworkScanStartEvent;

        private void InvokeNetworkScanStartEvent()
        {
            if (NetworkScanStartEvent != null)
            {
                NetworkScanStartEvent.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        ///     Updates the drop down box text based on the selected item in the drop down menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NetworkInterface_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The drop-down text is set before the selection is reapplied because
            // UpdateInterfaceListSelection finds the item to check by comparing each item's text
            // with it.
            if (e.ClickedItem is ToolStripMenuItem)
            {
                ToolStripMenuItem item = (ToolStripMenuItem)e.ClickedItem;
                NetworkInterfaceDropDown.Text = item.Text;
                UpdateInterfaceListSelection();
            }
        }

        /// <summary>
        ///     Toggles the state of the network scanner when the toggle button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ScanButton_Click(object sender, EventArgs e)
        {
            // Any exception from the manager or scanner is shown in an error box instead of
            // leaving the click handler; with no scanner the click does nothing.
            try
            {
                if (null != RalnoVan.Model.WiFi.NetworkManager.Instance.MyNetworkDatabaseHandler.MyNetworkScanner)
                {
                    if (RalnoVan.Model.WiFi.NetworkManager.Instance.MyNetworkDatabaseHandler.MyNetworkScanner.IsScanning)
                    {
                        StopScan();
                    }
                    else
                    {
                        StartScan();
                    }
                }
            }
            catch (Exception ex)
            {
                DialogResult dialogResult = MessageBox.Show(this, ex.Message, Resources.Error_, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Interface arrival and removal both trigger a full rebuild of the list rather than a
        /// single insert or removal.
        /// </summary>
        private void WlanClient_InterfaceArrivedEvent(object sender, InterfaceNotificationEventsArgs e)
        {
            UpdateInterfaceList();
        }

        private void WlanClient_InterfaceRemovedEvent(object sender, InterfaceNotificationEventsArgs e)
        {
            UpdateInterfaceList();
        }

        /// <summary>
        ///     Check to see if the wireless interface list has changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MyTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            UpdateInterfaceList();
        }

        /// <summary>
        ///     Updates the interface list in a thread safe manner by checking if an Invoke is needed.
        /// </summary>
        public void UpdateInterfaceList()
        {
            // Invoke is synchronous, so the calling thread waits until the rebuild has finished on
            // the UI thread.
            if (InvokeRequired)
            {
                UpdateInterfaceListHandler del = UpdateInterfaceList;
                Invoke(del);
                return;
            }

            ManagedWifi.WlanInterface[] interfaces = RalnoVan.Model.WiFi.NetworkManager.Instance.FetchInterfaces();

            if (0 < interfaces.Length)
            {
                // While the drop-down is pressed the rebuild is skipped so the open menu is not
                // replaced; a later timer tick or interface event rebuilds it.
                if (!NetworkInterfaceDropDown.Pressed)
                {
                    NetworkInterfaceDropDown.DropDownItems.Clear();

                    foreach (WlanInterface wlanInterface in interfaces)
                    {
                        NetworkInterfaceDropDown.DropDownItems.Add(wlanInterface.InterfaceDescription);
                    }

                    NetworkInterfaceDropDown.ShowDropDownArrow = 0 < NetworkInterfaceDropDown.DropDownItems.Count;
                    UpdateInterfaceListSelection();
                }
            }
            else
            {
                // With no interfaces the list is emptied, a localized message is shown and
                // scanning cannot be started; the manager's selection is not touched here.
                NetworkInterfaceDropDown.DropDownItems.Clear();
                NetworkInterfaceDropDown.Text = ResourceService.GetString("NoInterfaces");
                ScanButton.Enabled = false;
            }
        }

        public void Initialize()
        {
            // If the manager fails to initialize, no timer or event handler is set up and the list
            // stays empty.
            RalnoVan.Model.WiFi.NetworkManager.Instance.Initialize();

            if (RalnoVan.Model.WiFi.NetworkManager.Instance.IsInitialized == false)
            {
                return;
            }

            if (Utilities.IsXp())
            {
                // Polls every 5000 ms; setting Enabled starts it immediately, and the first
                // Elapsed comes five seconds later, after the handler is attached.
                MyTimer = new Timer {Interval = 5000, Enabled = true};
                MyTimer.Elapsed += MyTimer_Elapsed;
            }
            else if (null != RalnoVan.Model.WiFi.NetworkManager.Instance.MyWlanClient)
            {
                RalnoVan.Model.WiFi.NetworkManager.Instance.MyWlanClient.InterfaceArrivedEvent += WlanClient_InterfaceArrivedEvent;
                RalnoVan.Model.WiFi.NetworkManager.Instance.MyWlanClient.InterfaceRemovedEvent += WlanClient_InterfaceRemovedEvent;
            }

            // Fills the list once now, since the timer and events only report later changes.
            UpdateInterfaceList();

            // Auto-start needs at least one listed interface and the AutoStartWiFi setting.
            if (0 < NetworkInterfaceDropDown.DropDownItems.Count && Properties.Settings.Default.AutoStartWiFi)
            {
                StartScan();
            }
        }

        public void Dispose()
        {
            // Stopping first lets the stop event fire while the handlers are still attached.
            Stop();

            if (MyTimer != null)
            {
                MyTimer.Enabled = false;
                MyTimer.Elapsed -= MyTimer_Elapsed;
            }

            if (null != RalnoVan.Model.WiFi.NetworkManager.Instance.MyWlanClient)
            {
                RalnoVan.Model.WiFi.NetworkManager.Instance.MyWlanClient.InterfaceArrivedEvent -= WlanClient_InterfaceArrivedEvent;
                RalnoVan.Model.WiFi.NetworkManager.Instance.MyWlanClient.InterfaceRemovedEvent -= WlanClient_InterfaceRemovedEvent;
            }
        }

        /// <summary>
        /// Unlike StopScan, this also flushes the manager and disables both the button and the
        /// drop-down; a later list update can re-enable them.
        /// </summary>
        public void Stop()
        {
            if (RalnoVan.Model.WiFi.NetworkManager.Instance.IsInitialized == false)
            {
                return;
            }

            RalnoVan.Model.WiFi.NetworkManager.Instance.StopScan();
            RalnoVan.Model.WiFi.NetworkManager.Instance.Flush();
            UpdateScanButtonState(false);
            ScanButton.Enabled = false;
            NetworkInterfaceDropDown.Enabled = false;
            InvokeNetworkScanStopEvent();
        }

        /// <summary>
        /// The drop-down is disabled during a scan so the interface cannot change under the
        /// scanner.
        /// </summary>
        private void StartScan()
        {
            if (null != RalnoVan.Model.WiFi.NetworkManager.Instance.MyNetworkDatabaseHandler.MyNetworkScanner)
            {
                RalnoVan.Model.WiFi.NetworkManager.Instance.StartScan();
                UpdateScanButtonState(true);
                NetworkInterfaceDropDown.Enabled = false;
                InvokeNetworkScanStartEvent();
            }
        }

        private void StopScan()
        {
            if (null != RalnoVan.Model.WiFi.NetworkManager.Instance.MyNetworkDatabaseHandler.MyNetworkScanner)
            {
                RalnoVan.Model.WiFi.NetworkManager.Instance.StopScan();
                UpdateScanButtonState(false);
                NetworkInterfaceDropDown.Enabled = true;
                InvokeNetworkScanStopEvent();
            }
        }

        private void UpdateInterfaceListSelection()
        {
            // Example: items "A" and "B" with text "B" leave A unchecked and check B only if the
            // manager accepts "B"; with text "Network interface selector" nothing matches, so the
            // first item "A" is selected and shown.
            bool bSelected = false;

            foreach (ToolStripMenuItem interfaceItem in NetworkInterfaceDropDown.DropDownItems)
            {
                //Check the item
                if (interfaceItem.Text.Equals(NetworkInterfaceDropDown.Text))
                {
                    if (RalnoVan.Model.WiFi.NetworkManager.Instance.SetSelectedInterface(NetworkInterfaceDropDown.Text))
                    {
                        interfaceItem.Checked = true;
                        bSelected = true;
                    }
                }
                else
                {
                    interfaceItem.Checked = false;
                }
            }

            // If this is the case, for some reason, updating the interface drop down will cause the first
            // interface list to be set again.
            if (bSelected == false)
            {
                // The scanner is stopped and its interface cleared before the fallback, so it
                // keeps no interface when the shown text matched nothing or the manager refused
                // it.
                RalnoVan.Model.WiFi.NetworkManager.Instance.MyNetworkDatabaseHandler.MyNetworkScanner.Stop();
                RalnoVan.Model.WiFi.NetworkManager.Instance.MyNetworkDatabaseHandler.MyNetworkScanner.MyWlanInterface = null;

                if (0 < NetworkInterfaceDropDown.DropDownItems.Count)
                {
                    String item = NetworkInterfaceDropDown.DropDownItems[0].Text;
                    RalnoVan.Model.WiFi.NetworkManager.Instance.SetSelectedInterface(item);
                    ((ToolStripMenuItem)NetworkInterfaceDropDown.DropDownItems[0]).Checked = true;
                    NetworkInterfaceDropDown.Text = item;
                }
                else
                {
                    // With no items the scanner's interface stays null, so UpdateScanButtonState
                    // below disables the button.
                    NetworkInterfaceDropDown.Text = Resources.system8021x;
                }
            }

            // The drop-down can be used only while the scanner is not scanning.
            NetworkInterfaceDropDown.Enabled = !RalnoVan.Model.WiFi.NetworkManager.Instance.MyNetworkDatabaseHandler.MyNetworkScanner.IsScanning;
            UpdateScanButtonState(RalnoVan.Model.WiFi.NetworkManager.Instance.MyNetworkDatabaseHandler.MyNetworkScanner.IsScanning);
        }

        private void UpdateScanButtonState(bool isStarted)
        {
            // Calls from a thread other than the UI thread change nothing here.
            if (!InvokeRequired)
            {
                if (isStarted)
                {
                    ScanButton.Text = "Stop";
                    ScanButton.Image = MyStopImage;
                }
                else
                {
                    ScanButton.Text = "Start";
                    ScanButton.Image = MyStartImage;
                }

                // The button is enabled only when the scanner has an interface, whichever state it
                // shows.
                ScanButton.Enabled = (null != RalnoVan.Model.WiFi.NetworkManager.Instance.MyNetworkDatabaseHandler.MyNetworkScanner.MyWlanInterface);
            }
        }
    }
}
