/*
 * MEF part exported as both the generic configurable selector contract and its concrete type, for
 * choosing among sweep devices.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using RalnoVan.WiSpy.Configs;

namespace RalnoVan.Local.WiSpy.Services
{
    [Export(typeof(IConfigurableDevicesSelector<ISweepDevice>))]
    [Export(typeof(WiSpyDeviceSelector))]
    public class WiSpyDeviceSelector : IConfigurableDevicesSelector<ISweepDevice>
    {
        /// <summary>
        /// Readonly only fixes the reference; entries can still change.
        /// </summary>
        private readonly Dictionary<int, int> _bandSelections;
    } // WiSpyDeviceSelector
} // RalnoVan.Local.WiSpy.Services
