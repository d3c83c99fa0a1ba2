using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Local.SweepDevice.Services;
using RalnoVan.Resources;
using Resources = Chanalyzer.Properties.Resources;

#nullable enable

namespace Chanalyzer.Helpers
{
    /// <summary>
    /// Keeps the Wi-Fi and sweep device sections of the status bar in step with connected hardware,
    /// and styles the connected-devices label on hover and click.
    /// </summary>
    public class ConnectedDevicesStatusBarController
    {
        #region fields
        protected readonly StatusStrip _statusStrip;
        protected readonly ToolStripStatusLabel _connectedDevicesLabel;
        protected readonly ToolStripStatusLabel _sweepDevicesImage;
        protected readonly ToolStripStatusLabel _sweepDevicesLabel;
        protected readonly ToolStripStatusLabel _wiFiDevicesImage;
        protected readonly ToolStripStatusLabel _wiFiDevicesLabel;
        private ToolTip _connectedDevicesToolTip;
        #endregion fields

        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ss">Status bar strip for ConnectedDevicesStatusBarController to update</param>
        /// <param name="csb">Status bar like for connected devices</param>
        /// <param name="wfdi">Status bar icon for Wi-Fi Devices</param>
        /// <param name="wfdl">Status bar label for Wi-Fi Devices</param>
        /// <param name="sdi">Status bar icon for Sweep Devices</param>
        /// <param name="sdl">Status bar label for Sweep Devices</param>
        public ConnectedDevicesStatusBarController(
            [NotNull] StatusStrip ss,
            [NotNull] ToolStripStatusLabel csb,
            [NotNull] ToolStripStatusLabel wfdi,
            [NotNull] ToolStripStatusLabel wfdl,
            [NotNull] ToolStripStatusLabel sdi,
            [NotNull] ToolStripStatusLabel sdl)
        {
            _statusStrip = ss;
            _connectedDevicesLabel = csb;
            _wiFiDevicesImage = wfdi;
            _wiFiDevicesLabel = wfdl;
            _sweepDevicesImage = sdi;
            _sweepDevicesLabel = sdl;

            _connectedDevicesToolTip = new ToolTip();
            AddEventHandlers();
        }
        #endregion constructors

        #region private or internal methods
        /// <summary>
        /// Sets the initial status bar state and adds event handlers for clicking and hovering
        /// </summary>
        private void AddEventHandlers()
        {
            _connectedDevicesToolTip = new ToolTip();

            _connectedDevicesLabel.Text = LocalizedStrings.ConnectedDevicesStatusBarString;
            _wiFiDevicesLabel.Text = LocalizedStrings.StatusBarNoWifiDevicesString;
            // The start-up state pairs the no-devices text with the okay icon. The warning icon
            // appears only after the first update call.
            _wiFiDevicesImage.Image = Resources.okayImage;
            _sweepDevicesLabel.Text = LocalizedStrings.StatusBarNoSweepDevicesString;
            _sweepDevicesImage.Image = Resources.okayImage;

            _connectedDevicesLabel.Click += Csl_Click;

            _connectedDevicesLabel.MouseHover += Csl_Mouse_Hover;
            _connectedDevicesLabel.MouseLeave += Csl_Mouse_Leave;
            _connectedDevicesLabel.MouseMove += Csl_Mouse_Move;
        }

        /// <summary>Handles a click on the Status Strip Label for connected devices</summary>
        private void Csl_Click(object sender, EventArgs e)
        {
            _connectedDevicesLabel.Font = new Font(ChanalyzerPalette.ChanalyzerDefaultFontSemiBold, ChanalyzerPalette.ChanalyzerDefaultFontSize, FontStyle.Bold);
        }

        /// <summary>Handles hovering over the Status Strip Label for connected devices</summary>
        private void Csl_Mouse_Hover(object sender, EventArgs e)
        {
            // Underline marks the label as interactive while the pointer is over it. Leaving
            // restores the regular style.
            _connectedDevicesLabel.Font = new Font(ChanalyzerPalette.ChanalyzerDefaultFontSemiBold, ChanalyzerPalette.ChanalyzerDefaultFontSize, FontStyle.Underline);
        }

        /// <summary>Handles the mouse leaving the Status Strip Label for connected devices</summary>
        private void Csl_Mouse_Leave(object sender, EventArgs e)
        {
            _connectedDevicesLabel.Font = new Font(ChanalyzerPalette.ChanalyzerDefaultFontSemiBold, ChanalyzerPalette.ChanalyzerDefaultFontSize, FontStyle.Regular);
            // Hiding on leave keeps the tooltip from staying on screen after the pointer moves
            // away.
            _connectedDevicesToolTip.Hide(_statusStrip);
        }

        /// <summary>Shows the tooltip while the mouse moves over the Status Strip Label for connected devices</summary>
        private void Csl_Mouse_Move(object sender, EventArgs e)
        {
            // The tooltip is positioned in status strip coordinates, 18 pixels above the label's
            // bottom edge. It is re-shown on every mouse move over the label.
            _connectedDevicesToolTip.Show(LocalizedStrings.ConnectedDevicesStatusBarTooltip, _statusStrip, _connectedDevicesLabel.Bounds.Left, _connectedDevicesLabel.Bounds.Bottom - 18);
        }

        /// <summary>
        /// Takes a dictionary where string keys are device names and int values are the count
        /// of how many devices share that naming pattern, e.g., (mojo, 2) for two mojo devices.
        /// </summary>
        /// <param name="wsdmDeviceNameDictionary"></param>
        /// <returns></returns>
        [NotNull]
        private string GetDeviceNameString([NotNull]IDictionary<string, int> wsdmDeviceNameDictionary)
        {
            // An empty dictionary returns an empty string, and callers read that as "no devices".
            string ret = string.Empty;
            // Entries come back ordered by product order, not by the dictionary's own order.
            SortedList<int, KeyValuePair<string, int>> sortedDeviceNames = GetAppropriateSortOrder(wsdmDeviceNameDictionary);

            int count = sortedDeviceNames.Count();
            foreach (KeyValuePair<int, KeyValuePair<string, int>> kvp in sortedDeviceNames)
            {
                KeyValuePair<string, int> deviceKvp = kvp.Value;
                string deviceName = deviceKvp.Key;
                // A count is shown only when more than one device shares the name. For example,
                // ("mojo", 2) gives "2 mojo", while a count of 1 or 0 gives just "mojo".
                ret += deviceKvp.Value > 1 ? deviceKvp.Value + " " + deviceName : deviceName;

                --count;
                // The separator goes only between items. For example, two entries give
                // "AirMonitor, 2 WiSpy24x", with no trailing comma.
                if (count > 0)
                {
                    ret += ", ";
                }
            }

            return ret;
        }

        [NotNull]
        private SortedList<int, KeyValuePair<string, int>> GetAppropriateSortOrder([NotNull] IDictionary<string, int> wsdmDeviceNameDictionary)
        {
            int orderOverride = 0;
            string unknown = "Unknown";

            // The order numbers run from 1 in the order listed, so this list sets the display
            // order, and "Unknown" always gets the highest number and comes last.
            var sortOrderDictionary = new Dictionary<string, int>()
            {
                { RalnoVanDeviceResources.Device_AirMonitor, ++orderOverride },
                { RalnoVanDeviceResources.Device_EyePatrol, ++orderOverride },
                { RalnoVanDeviceResources.Device_AirSurvey, ++orderOverride },
                { RalnoVanDeviceResources.Device_WiSpy24x2i, ++orderOverride },
                { RalnoVanDeviceResources.Device_WiSpy24x2, ++orderOverride },
                { RalnoVanDeviceResources.Device_WiSpy24x, ++orderOverride },
                { RalnoVanDeviceResources.Device_WiSpy900x, ++orderOverride },
                { RalnoVanDeviceResources.Device_WiSpyDBx, ++orderOverride },
                { RalnoVanDeviceResources.Device_WiPry50x, ++orderOverride },
                { RalnoVanDeviceResources.Device_WiPry200x, ++orderOverride },
                { RalnoVanDeviceResources.Device_WiPryDBx, ++orderOverride },

                { unknown, ++orderOverride } // all devices not listed above
            };

            var returnValue = new SortedList<int, KeyValuePair<string, int>>();

            foreach (KeyValuePair<string, int> kvp in wsdmDeviceNameDictionary)
            {
                // Entries keyed by MostRecentDeviceReadings are listed and shown under the Wi-Fi
                // Spy 900x name and slot.
                string currentKey = kvp.Key == RalnoVanDeviceResources.MostRecentDeviceReadings
                                    ? RalnoVanDeviceResources.Device_WiSpy900x
                                    : kvp.Key;
                if (!sortOrderDictionary.ContainsKey(currentKey))
                {
                    // Unlisted device names are shown as "Unknown" rather than under their own
                    // names.
                    currentKey = unknown;
                }
                int order = sortOrderDictionary[ currentKey ];

                // Each order number holds one entry, so if several unlisted devices all fall to
                // "Unknown", each one replaces the last and only the final one is shown.
                returnValue[ order ] = new KeyValuePair<string, int>(currentKey, kvp.Value);
            }

            return returnValue;
        }
        #endregion private or internal methods

        #region public methods

        /// <summary>
        /// Updates the Wi-Fi Devices section of the status bar.
        /// </summary>
        /// <param name="wifiText"></param>
        public void StatusStripWifiUpdate([NotNull] string wifiText)
        {
            _wiFiDevicesLabel.Text = wifiText;
            // The warning icon appears only when the text exactly matches the localized no-Wi-Fi
            // string. Any other text, including an empty one, shows the okay icon.
            _wiFiDevicesImage.Image = wifiText == LocalizedStrings.StatusBarNoWifiDevicesString
                                                     ? Resources.warningImage
                                                     : Resources.okayImage;
        }

        /// <summary>
        /// Updates the Sweep Devices section of the status bar.
        /// </summary>
        /// <param name="wsdm">Sweep device manager to retrieve device counts and devices to form status string with</param>
        public bool StatusStripSweepDeviceUpdate([NotNull] SweepDeviceManager wsdm)
        {
            bool hasSweepDevices = false;
            string sweepDevicesText = GetDeviceNameString(wsdm.DeviceCounts);
            // An empty name string means no sweep devices, so the label falls back to the
            // no-devices text with the warning icon.
            if (sweepDevicesText.Any())
            {
                hasSweepDevices = true;
            }

            _sweepDevicesLabel.Text = hasSweepDevices
                ? sweepDevicesText
                : LocalizedStrings.StatusBarNoSweepDevicesString;
            _sweepDevicesImage.Image = hasSweepDevices
                ? Resources.okayImage
                : Resources.warningImage;

            // Tells the caller whether any sweep device is connected.
            return hasSweepDevices;
        }

        #endregion public methods
    }
}
