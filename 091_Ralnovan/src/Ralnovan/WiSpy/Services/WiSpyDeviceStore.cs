using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.WiSpy.Services
{
    /// <summary>
    /// The store of WiSpy devices: opening it starts every device monitor with the device filter,
    /// and the devices the monitors have opened are the connected devices until it is closed.
    /// </summary>
    [Export(typeof(IWiSpyDeviceStore))]
    [Export(typeof(WiSpyDeviceStore))]
    public class WiSpyDeviceStore : IWiSpyDeviceStore
    {
        private readonly IDeviceFilter _deviceFilter;
        private readonly List<IDeviceMonitor<ISweepDevice>> _deviceMonitors;

        [ImportingConstructor]
        public WiSpyDeviceStore(IDeviceFilter deviceFilter,
            [ImportMany] IEnumerable<IDeviceMonitor<ISweepDevice>> deviceMonitors)
        {
            _deviceFilter = deviceFilter;
            _deviceMonitors = deviceMonitors.ToList();
        }

        public bool ItsOpenFlag { get; set; }

        [System.Obsolete("No need to pass autoConfig flag anymore, use overloaded Open method")]
        public void Open(bool autoConfig, Dictionary<string, object> config = null)
        {
            Open(config);
        }

        public void Open(Dictionary<string, object> config = null)
        {
            if (ItsOpenFlag)
            {
                return;
            }

            ItsOpenFlag = true;
            _deviceMonitors.ForEach(monitor => monitor.Start(_deviceFilter, config));
        }

        public List<ISweepDevice> GetConnectedWispyDevices()
        {
            if (!ItsOpenFlag)
            {
                return new List<ISweepDevice>();
            }

            return _deviceMonitors.SelectMany(monitor => monitor.ItsEnumeratedDevices).ToList();
        }

        public void Close()
        {
            ItsOpenFlag = false;
            _deviceMonitors.ForEach(monitor => monitor.Stop());
        }
    }
}
