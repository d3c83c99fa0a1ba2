namespace RalnoVan.Tonic.SweepDevice.Services
{
  using RalnoVan.Infrastructure.Events;
  using RalnoVan.Tonic.Common.Enums;
  using RalnoVan.Tonic.Common.Events;
  using RalnoVan.Tonic.Common.Interfaces;
  using RalnoVan.Tonic.SweepDevice.Events;
  using RalnoVan.WiPry.Interfaces;
  using RalnoVan.WiSpy.Events;
  using RalnoVan.WiSpy.Interfaces;
  using RalnoVan.WiSpy.Models;
  using System;
  using System.Collections.Concurrent;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.ComponentModel.Composition;
  using System.Threading;
  using System.Threading.Tasks;

  /// <summary>
  /// The device the store announces is handed to the Wi-Spy config strategy; the one it activates becomes
  /// the current device: the sweep logger opens its sessions and starts, the device scans, and each sweep
  /// goes out as SweepDataAvailableEvent. A device that goes away is stopped and the next announced one can
  /// take its place. Activation and deactivation are announced with the device's identifier.
  /// </summary>
  public partial class TonicSweepDeviceManager
  {
    private readonly List<ISweepDevice> _ConnectedDevices = new List<ISweepDevice>();
    private SubscriptionToken _DeviceAddedToken;
    private SubscriptionToken _DeviceRemovedToken;

    [ImportingConstructor]
    public TonicSweepDeviceManager(IEventAggregator eventAggregator, IWsxDataModel wsxDataModel,
      [Import(AllowDefault = true)] ISweepDataWindowService sweepDataWindowService, ISweepLoggerService sweepLoggerService,
      IWiSpyDeviceConfigStrategy configStrategyWiSpy, [Import(AllowDefault = true)] IWiPryDeviceConfigStrategy configStrategyWiPry)
    {
      _EventAggregator = eventAggregator;
      _WsxDataModel = wsxDataModel;
      _SweepDataWindowService = sweepDataWindowService;
      _SweepLoggerService = sweepLoggerService;
      _ConfigStrategyWiSpy = configStrategyWiSpy;
      _ConfigStrategyWiPry = configStrategyWiPry;
      _RadioBandFlag = SweepDeviceRadioBand.TwoPointFourGHz;
      _blockingSweepCollection = new BlockingCollection<SweepDataEventArgs>();
      _DeviceAddedToken = _EventAggregator.GetEvent<SweepDeviceAddedEvent>().Subscribe(OnDeviceAdded);
      _DeviceRemovedToken = _EventAggregator.GetEvent<SweepDeviceRemovedEvent>().Subscribe(OnDeviceRemoved);
      Task.Factory.StartNew(PublishSweeps, TaskCreationOptions.LongRunning);
    }

    public bool IsCaptureDevicePresent => ItsCurrentSweepDevice != null;

    public bool IsActivelyScanning
    {
      get { return _WasCaptureStartedFlag; }
      set { _WasCaptureStartedFlag = value; }
    }

    public SweepDeviceRadioBand CurrentRadioBand
    {
      get { return _RadioBandFlag; }
      set { _RadioBandFlag = value; }
    }

    public bool HasActiveDevice()
    {
      return ItsCurrentSweepDevice != null;
    }

    public void SetDeviceRadioBand(SweepDeviceRadioBand radioBand)
    {
      _RadioBandFlag = radioBand;
    }

    public void ResetSweepData()
    {
      _SweepDataWindowService?.ClearElementCollections();
    }

    public Dictionary<string, string> CollectAppCloseData()
    {
      ISweepDevice device = ItsCurrentSweepDevice;
      return new Dictionary<string, string>
      {
        { nameof(ItsCurrentSweepDevice), device == null ? string.Empty : device.ItsHardwareVersion.ToString() }
      };
    }

    public void Dispose()
    {
      if (_DisposedFlag)
        return;
      _DisposedFlag = true;
      _EventAggregator.GetEvent<SweepDeviceAddedEvent>().Unsubscribe(_DeviceAddedToken);
      _EventAggregator.GetEvent<SweepDeviceRemovedEvent>().Unsubscribe(_DeviceRemovedToken);
      Deactivate();
      _blockingSweepCollection.CompleteAdding();
    }

    private void OnDeviceAdded(ISweepDevice device)
    {
      ReadOnlyCollection<ISweepDevice> connected;
      lock (_ConnectedDevices)
      {
        if (_ConnectedDevices.Contains(device))
          return;
        _ConnectedDevices.Add(device);
        connected = _ConnectedDevices.AsReadOnly();
      }

      _ConfigStrategyWiSpy.Configure(device, connected, Activate, Deactivate);
    }

    private void OnDeviceRemoved(ISweepDevice device)
    {
      lock (_ConnectedDevices)
      {
        _ConnectedDevices.Remove(device);
        if (_PendingSweepDevice == device)
          _PendingSweepDevice = null;
      }

      if (ItsCurrentSweepDevice == device)
        Deactivate();
    }

    /// <summary>
    /// A device that comes while another is current waits as the pending one.
    /// </summary>
    private void Activate(ISweepDevice device)
    {
      lock (_ConnectedDevices)
      {
        if (ItsCurrentSweepDevice != null)
        {
          _PendingSweepDevice = device;
          return;
        }
        ItsCurrentSweepDevice = device;
      }

      // The device is set scanning first: that gives it its config, which the logger's sessions take.
      device.StartScanningAsync(_blockingSweepCollection);
      _SweepLoggerService.InitializeNewSessionForConfig(device.ItsDeviceConfig, device.ItsDeviceIdentifier);
      _SweepLoggerService.StartSweepLogger();
      _WasCaptureStartedFlag = true;
      _SweepDataWindowService?.StartCollectLiveData();
      _EventAggregator.GetEvent<TonicSweepDeviceActivatedEvent>().Publish(device.ItsDeviceIdentifier);
    }

    private void Deactivate()
    {
      ISweepDevice device;
      lock (_ConnectedDevices)
      {
        device = ItsCurrentSweepDevice;
        ItsCurrentSweepDevice = null;
      }
      if (device == null)
        return;

      device.StopScanning();
      _WasCaptureStartedFlag = false;
      _SweepDataWindowService?.StopCollectLiveData();
      _SweepLoggerService.DestroyLogger();
      _EventAggregator.GetEvent<TonicSweepDeviceDeactivatedEvent>().Publish(device.ItsDeviceIdentifier);

      ISweepDevice pending;
      lock (_ConnectedDevices)
      {
        pending = _PendingSweepDevice;
        _PendingSweepDevice = null;
      }
      if (pending != null)
        Activate(pending);
    }

    private void PublishSweeps()
    {
      foreach (SweepDataEventArgs sweep in _blockingSweepCollection.GetConsumingEnumerable())
      {
        _EventAggregator.GetEvent<SweepDataAvailableEvent>().Publish(sweep);
      }
    }
  }
}
