namespace RalnoVan.Tonic.SweepDevice
{
  using RalnoVan.Infrastructure.Events;
  using RalnoVan.Tonic.Common.Events;
  using RalnoVan.WiSpy.Interfaces;
  using RalnoVan.WiSpy.Models;
  using System.Collections.Generic;
  using System.ComponentModel.Composition;
  using System.Linq;

  /// <summary>
  /// While open, every monitor looks for devices through the filter, and each device one adds or
  /// removes is announced (SweepDeviceAddedEvent, SweepDeviceRemovedEvent) for the sweep device manager.
  /// </summary>
  public partial class TonicSweepDeviceStore
  {
    [ImportingConstructor]
    public TonicSweepDeviceStore(IEventAggregator eventAggregator,
      [ImportMany] IEnumerable<IDeviceMonitor<ISweepDevice>> perpetualDeviceMonitors, IDeviceFilter deviceFilter)
    {
      _EventAggregator = eventAggregator;
      _PerpetualDeviceMonitors = perpetualDeviceMonitors.ToList();
      _DeviceFilter = deviceFilter;
    }

    public void Open(Dictionary<string, object> config = null)
    {
      if (_isOpenFlag)
        return;
      _isOpenFlag = true;
      foreach (IDeviceMonitor<ISweepDevice> monitor in _PerpetualDeviceMonitors)
      {
        monitor.DeviceAddedEventHandler += OnDeviceAdded;
        monitor.DeviceRemovedEventHandler += OnDeviceRemoved;
        monitor.Start(_DeviceFilter, config);
      }
    }

    public void Close()
    {
      if (!_isOpenFlag)
        return;
      _isOpenFlag = false;
      foreach (IDeviceMonitor<ISweepDevice> monitor in _PerpetualDeviceMonitors)
      {
        monitor.DeviceAddedEventHandler -= OnDeviceAdded;
        monitor.DeviceRemovedEventHandler -= OnDeviceRemoved;
        monitor.Stop();
      }
    }

    public void Dispose()
    {
      Close();
    }

    private void OnDeviceAdded(object sender, EventPayload<ISweepDevice> e)
    {
      _EventAggregator.GetEvent<SweepDeviceAddedEvent>().Publish(e.ItsPayload);
    }

    private void OnDeviceRemoved(object sender, EventPayload<ISweepDevice> e)
    {
      _EventAggregator.GetEvent<SweepDeviceRemovedEvent>().Publish(e.ItsPayload);
    }
  }
}
