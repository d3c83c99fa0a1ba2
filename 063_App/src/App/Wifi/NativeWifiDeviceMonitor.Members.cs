using System;
using System.ComponentModel;
using ManagedWifi;
using RalnoVan.Model.Wifi;

namespace App.Wifi
{
    internal sealed partial class NativeWifiDeviceMonitor
    {
        private WlanClient MyClient
        {
            get { return _client; }
        }

        /// <summary>
        /// Opens the WLAN client; a refusal is logged and leaves the monitor uninitialized.
        /// </summary>
        private void InitObject()
        {
            try
            {
                _client = new WlanClient();
                _isInit = true;
            }
            catch (Win32Exception ex)
            {
                AbstractWifiDeviceMonitor.MyLogger.Warn(ex.ToString());
            }
        }

        private void InterfaceArrivedEvent_MyEvent(object sender, InterfaceNotificationEventsArgs e)
        {
            DeviceChangedEvent.Raise(this, EventArgs.Empty);
        }

        private void InterfaceRemovedEvent_MyEvent(object sender, InterfaceNotificationEventsArgs e)
        {
            DeviceChangedEvent.Raise(this, EventArgs.Empty);
        }
    }
}
