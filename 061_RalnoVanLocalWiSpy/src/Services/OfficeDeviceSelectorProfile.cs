/*
 * A selector of configurable sweep devices, exported through MEF under both its interface and its
 * concrete type, that keeps an int-to-int preference mapping.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.UnilyticsLogger;
using RalnoVan.UnilyticsLogger.Context;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Local.WiSpy.Services
{
    [Export(typeof(IConfigurableDevicesSelector<ISweepDevice>))]
    [Export(typeof(OfficeDeviceSelectorProfile))]
    public class OfficeDeviceSelectorProfile : IConfigurableDevicesSelector<ISweepDevice>
    {
        /// <summary>
        /// A Dictionary holds one value per key, so Add with a repeated key throws.
        /// </summary>
        private readonly Dictionary<int, int> _pidIfacePreferenceMapping;
    }
}
