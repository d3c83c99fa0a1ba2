/*
 * Lists wireless adapters through a ManagedWifi WlanClient and wraps each one as a
 * NativeWifiInterfaceTarget. The constructor subscribes to the client's interface arrival and
 * removal events, and Dispose unsubscribes both handlers, so they stay attached for the monitor's
 * lifetime.
 */
using ManagedWifi;
using RalnoVan.Diagnostics;
using RalnoVan.Model.Wifi;
using System.ComponentModel;

namespace App.Wifi
{
    internal sealed partial class NativeWifiDeviceMonitor:AbstractWifiDeviceMonitor
    {
        private bool _isInit = false;
        private WlanClient _client;
        public NativeWifiDeviceMonitor()
        {
            InitObject();
            MyClient.InterfaceArrivedEvent.ItsEvent += InterfaceArrivedEvent_MyEvent;
            MyClient.InterfaceRemovedEvent.ItsEvent += InterfaceRemovedEvent_MyEvent;
        }

        public override void Dispose()
        {
            MyClient.InterfaceArrivedEvent.ItsEvent -= InterfaceArrivedEvent_MyEvent;
            MyClient.InterfaceRemovedEvent.ItsEvent -= InterfaceRemovedEvent_MyEvent;
        }



        public override WifiInterfaceTarget[] FetchInterfaces()
        {
            // A null client yields an empty array. A Win32Exception while reading the client's
            // interfaces is logged and also yields an empty array, so callers never receive null
            // or that exception.
            if (MyClient != null) try
            {
                var arrIfcs = MyClient.Interfaces;
                var ifcs = new NativeWifiInterfaceTarget[arrIfcs.Length];
                for (int i = 0, n = arrIfcs.Length; i < n; i++) ifcs[i] = new NativeWifiInterfaceTarget(arrIfcs[i]);
                return ifcs;
            }
            catch (Win32Exception ex) { AbstractWifiDeviceMonitor.MyLogger.Warn(ex.ToString()); }
            return new NativeWifiInterfaceTarget[0];
        }

    }
}
