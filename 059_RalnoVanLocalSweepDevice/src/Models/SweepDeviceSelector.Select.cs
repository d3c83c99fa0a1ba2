using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Local.SweepDevice.Models
{
    public partial class SweepDeviceSelector
    {
        /// <summary>
        /// Matches the available devices with the configurations, as the other selectors rank them: a
        /// device whose id (its product id) the mapping names comes before one it does not, and the one
        /// best-matched device is returned; no devices give an empty list.
        /// </summary>
        public IList<ISweepDevice> FilterConfigurableDevices(IEnumerable<ISweepDevice> devices)
        {
            if (devices == null)
            {
                return new List<ISweepDevice>();
            }

            // OrderByDescending is stable, so among equally matched devices the first offered wins.
            ISweepDevice best = devices.Where(device => device != null).OrderByDescending(ConfigurationTag).FirstOrDefault();
            return best == null ? new List<ISweepDevice>() : new List<ISweepDevice> { best };
        }

        private int ConfigurationTag(ISweepDevice device)
        {
            int tag;
            return _idConfigurationMapping.TryGetValue(device.ItsDeviceIdentifier.ItsPid, out tag) ? tag : -1;
        }
    }
}
