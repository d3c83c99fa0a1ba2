/*
 * A device monitor that accepts certain Ethernet-typed adapters as candidates and wraps each one
 * as an IoctlNdisInterfaceTarget. FetchInterfaces takes one snapshot of all adapters, counts the
 * qualifying ones with Eval, and sizes the array from that count. It then fills the array in a
 * second pass over the same snapshot, so both passes agree. When WifiUtilities.IsXp returns true,
 * a five-second timer raises DeviceChangedEvent on every tick; otherwise this monitor never raises
 * it. Dispose stops the timer and detaches the handler.
 */
namespace RalnoVan.Model.Wifi
{
    using System;
    using System.Net.NetworkInformation;
    using System.Timers;
    using App.Wifi;

    public sealed class IoctlNdisDeviceMonitor : AbstractWifiDeviceMonitor
    {
        private Timer _timer;
        public IoctlNdisDeviceMonitor() { Initialize(); }

        public override void Dispose()
        {
            if (this._timer != null)
            {
                this._timer.Enabled = false;
                // Removing a freshly created delegate works because delegate equality compares the
                // target object and the method.
                this._timer.Elapsed -= new ElapsedEventHandler(this.EvaluateTarget);
            }
        }

        public override WifiInterfaceTarget[] FetchInterfaces()
        {
            var interfaces = NetworkInterface.GetAllNetworkInterfaces();
            int num = Eval(interfaces);
            // With no qualifying adapters, an empty array is returned rather than null.
            var targets = new IoctlNdisInterfaceTarget[num];
            if (num > 0)
            {
                int index = 0;
                foreach (NetworkInterface interface2 in interfaces)
                {
                    if (!IsValidInterface(interface2)) continue;
                    targets[index] = new IoctlNdisInterfaceTarget(interface2);
                    index++;
                }
            }
            return targets;
        }

        private void Initialize()
        {
            if (WifiUtilities.IsXp())
            {
                // The interval is in milliseconds. Without a SynchronizingObject, Elapsed runs on
                // a thread-pool thread, so DeviceChangedEvent listeners are called off the
                // creating thread.
                var timer = new Timer
                {
                    Interval = 5000d,
                    Enabled = true
                };
                this._timer = timer;
                this._timer.Elapsed += new ElapsedEventHandler(this.EvaluateTarget);
            }
        }

        private void EvaluateTarget(object sender, ElapsedEventArgs e)
        {
            base.DeviceChangedEvent.Raise(this, EventArgs.Empty);
        }

        private static int Eval(NetworkInterface[] nICs)
        {
            int num = 0;
            foreach (NetworkInterface interface2 in nICs)
            {
                if (!IsValidInterface(interface2)) continue;
                num++;
            }
            return num;
        }

        private static bool IsValidInterface(NetworkInterface ifc)
        {
            // Only Ethernet-typed adapters can pass. Among them, a description containing
            // "virtual" in any letter case is accepted.
            if (ifc.NetworkInterfaceType != NetworkInterfaceType.Ethernet) return false;
            if (ifc.Description.Contains("VirtualBox")) return true;
            if (ifc.Description.ToLower().Contains("virtual")) return true;

            // Log10 is positive only for speeds above 1. A speed of 0 gives negative infinity and
            // -1 gives NaN, so both fail. Above that, an adapter passes when its speed is not an
            // exact power of ten: 54,000,000 gives about 7.73 and passes, while 100,000,000 gives
            // 8 and fails.
            if (Math.Log10(ifc.Speed) > 0.0)
            {
                if (Math.Round(Math.Log10((double)ifc.Speed)) != Math.Log10((double)ifc.Speed)) return true;
            }
            return false;
        }
    }
}
