/*
 * Abstract device watcher built on a NativeWindow window handle; subclasses implement Start and
 * Stop and raise the discovery and removal events.
 */
using System.Windows.Forms;
using RalnoVan.Diagnostics;

namespace RalnoVan.WiSpy
{
    public abstract class SweepDeviceMonitor : NativeWindow
    {
        public RegisteredEventHandler<DeviceEventArgs> DeviceDiscoveredEvent =
            new RegisteredEventHandler<DeviceEventArgs>();

        public RegisteredEventHandler<DeviceEventArgs> DeviceRemovedEvent = new RegisteredEventHandler<DeviceEventArgs>();

        public abstract void Start();
        public abstract void Stop();
    }
}
