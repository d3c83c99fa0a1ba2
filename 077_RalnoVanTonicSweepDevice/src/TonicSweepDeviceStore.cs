/*
 * Holds the state of the sweep device store that MEF exports as ISweepDeviceStore, keeping an
 * event aggregator, device monitors and a device filter.
 */
namespace RalnoVan.Tonic.SweepDevice
{
  using RalnoVan.Infrastructure.Events;
  using RalnoVan.Tonic.SweepDevice.Events;
  using RalnoVan.Tonic.SweepDevice.Interfaces;
  using RalnoVan.WiPry.Interfaces;
  using RalnoVan.WiSpy.Interfaces;
  using System;
  using System.Collections.Generic;
  using System.ComponentModel.Composition;

  [Export(typeof(ISweepDeviceStore))]
  public partial class TonicSweepDeviceStore : ISweepDeviceStore, IDisposable
  {
    /// <summary>
    /// Starts false. As a public field, any caller can read or set it.
    /// </summary>
    public bool _isOpenFlag = false;
    private readonly IEventAggregator _EventAggregator;
    /// <summary>
    /// Readonly, so this set of monitors is fixed once assigned.
    /// </summary>
    private readonly IEnumerable<IDeviceMonitor<ISweepDevice>> _PerpetualDeviceMonitors;
    private readonly IDeviceFilter _DeviceFilter;
  }
}
