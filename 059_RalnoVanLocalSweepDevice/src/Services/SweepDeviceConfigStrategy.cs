/*
 * Exports the sweep device configuration strategy through MEF as its interface.
 */
using RalnoVan.Local.SweepDevice.Interface;
using RalnoVan.WiSpy.Interfaces;
using System.ComponentModel.Composition;

namespace RalnoVan.Local.SweepDevice.Services
{
    [Export(typeof(ISweepDeviceConfigStrategy))]
    public partial class SweepDeviceConfigStrategy : ISweepDeviceConfigStrategy
    {
        /// <summary>
        /// Readonly, so it can be assigned only during construction.
        /// </summary>
        private readonly IConfigurableDevicesSelector<ISweepDevice> _ItsSweepWiSpy;
    }
}
