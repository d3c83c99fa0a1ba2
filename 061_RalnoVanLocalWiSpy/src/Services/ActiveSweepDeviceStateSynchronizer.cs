using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Tonic.Common.Events;
using System.ComponentModel.Composition;

namespace RalnoVan.Local.WiSpy.Services;

/// <summary>
/// This class is used to synchronize whether an active WiFi <see cref="RalnoVan.WiSpy.Devices.SweepDevice"/> is present.
/// This class's property values are directly tied to the application's UI through MEF import.
/// <para />
/// Listens to the <see cref="RalnoVan.Tonic.Common.Events.SweepDeviceStateChangedEvent"/> event, which carries true when the device is active and false when it is no longer active.
/// </summary>
[Export]
public class ActiveSweepDeviceStateSynchronizer : NotificationObject
{
  #region Private Fields

  private readonly IEventAggregator _itsEventAggregator;
  private bool _itsSweepDeviceActiveFlag;

  #endregion

  #region Public Properties

  /// <summary>
  /// This is the flag that indicates whether a sweep device is currently active
  /// </summary>
  public bool ItsSweepDeviceActiveFlag
  {
    get { return _itsSweepDeviceActiveFlag; }
    set
    {
      // The value is assigned and PropertyChanged is raised on every set, even when the value has
      // not changed, so bound UI refreshes on every event.
      _itsSweepDeviceActiveFlag = value;
      RaisePropertyChanged(() => ItsSweepDeviceActiveFlag);
    }
  }

  #endregion

  #region Private Methods

  private void SubscribeToSweepDeviceStateChangedEvent()
  {

    _itsEventAggregator
      .GetEvent<SweepDeviceStateChangedEvent>()
      .Subscribe(OnSweepDeviceStateChanged);
  }

  /// <summary>
  /// Receives true when a sweep device becomes active and false when it stops, and passes it
  /// straight to the bound flag.
  /// </summary>
  private void OnSweepDeviceStateChanged(bool deviceState)
  {
    ItsSweepDeviceActiveFlag = deviceState;
  }

  #endregion
}
