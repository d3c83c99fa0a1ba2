using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Provisioning.Models;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Controller
{
    using License = RalnoVan.LicenseModule.Models.License;

    public partial class AboutScreenController
    {
        /// <summary>
        /// The main form's older call: the runtime version in place of the about image (none is shown)
        /// and the connected sweep devices, of which the first one's identifier is described (an empty
        /// list describes no device).
        /// </summary>
        public AboutScreenController(string name, string displayname, Version version, Version runtimeVersion, License currentLicense, User currentUser,
            List<ISweepDevice> sweepDevices)
            : this(name, displayname, version, null, currentLicense, currentUser,
                sweepDevices?.FirstOrDefault()?.ItsDeviceIdentifier ?? default(RalnoVan.WiSpy.Configs.DeviceIdentifier))
        {
        }

        /// <summary>The main form's older name for <see cref="ShowAboutInfo"/>.</summary>
        public void Show() => ShowAboutInfo();
    }
}
