/*
 * Decides which one of four band views to show, and exposes the choice as bindable flags that send
 * property-change notices. The constructor first sets the starting state from the scanning state
 * model. It then subscribes to sweep device state, live status and channel band events on the
 * event aggregator. Each handler updates one input and calls UpdateAirtimeVisibility, which
 * combines _isSixGhzBandSelected with ItsSixGhzEnabledFlag to set the flags.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels {
  /// <summary>
  /// MEF supplies this view model and passes the event aggregator and scanning state model to the
  /// importing constructor.
  /// </summary>
  [Export]
  public class ChannelsBandViewModel : NotificationObject {
    IEventAggregator _eventObjs;
    ScanningStateModel _scanningStateModel;

    /// <summary>
    /// _isLiveBool keeps the last sweep device state and _isLive the last live status; both live
    /// handlers combine them into _isSixGhzBandSelected.
    /// </summary>
    private bool _isLiveBool;
    private bool _isSixGhzEnabled;
    private bool _itsSixGhzWaterfallViewVisibility;
    private bool _itsTwoFiveGhzWaterfallViewVisibility;
    private bool _itsSixGhzAirtimeViewVisibility;
    private bool _itsTwoFiveGhzAirtimeViewVisibility;
    private bool _isLive;
    private bool _isSixGhzBandSelected;


    public bool ItsSixGhzWaterfallViewVisibilityFlag {
      set {
        // Each setter returns early when the value is unchanged, so bound views are notified only
        // when a flag actually flips.
        if (_itsSixGhzWaterfallViewVisibility == value) return;
        _itsSixGhzWaterfallViewVisibility = value;
        RaisePropertyChanged(() => ItsSixGhzWaterfallViewVisibilityFlag);
      }
      get { return _itsSixGhzWaterfallViewVisibility; }
    }

    public bool ItsTwoFiveGhzWaterfallViewVisibilityFlag {
      set {
        if (_itsTwoFiveGhzWaterfallViewVisibility == value) return;
        _itsTwoFiveGhzWaterfallViewVisibility = value;
        RaisePropertyChanged(() => ItsTwoFiveGhzWaterfallViewVisibilityFlag);
      }
      get { return _itsTwoFiveGhzWaterfallViewVisibility; }
    }

    public bool ItsSixGhzAirtimeViewVisibilityFlag {
      set {
        if (_itsSixGhzAirtimeViewVisibility == value) return;
        _itsSixGhzAirtimeViewVisibility = value;
        RaisePropertyChanged(() => ItsSixGhzAirtimeViewVisibilityFlag);
      }
      get { return _itsSixGhzAirtimeViewVisibility; }
    }

    public bool ItsTwoFiveGhzAirtimeViewVisibilityFlag {
      set {
        if (_itsTwoFiveGhzAirtimeViewVisibility == value) return;
        _itsTwoFiveGhzAirtimeViewVisibility = value;
        RaisePropertyChanged(() => ItsTwoFiveGhzAirtimeViewVisibilityFlag);
      }
      get { return _itsTwoFiveGhzAirtimeViewVisibility; }
    }

    public bool ItsSixGhzEnabledFlag {
      set {
        if (_isSixGhzEnabled == value) return;
        _isSixGhzEnabled = value;
        RaisePropertyChanged(() => ItsSixGhzEnabledFlag);
      }
      get { return _isSixGhzEnabled; }
    }

    [ImportingConstructor]
    public ChannelsBandViewModel(IEventAggregator eventAgrregator, ScanningStateModel scanningStateModel) {
      _eventObjs = eventAgrregator;
      _scanningStateModel = scanningStateModel;
      // InitializeState runs before the subscriptions, so the flags hold a full starting set
      // before any event handler can change them.
      InitializeState();
      HandleAdapterStateChangeEvent();
      HandleLiveStatusChangeEvent();
      HandleBandChangedEvent();
    }


    /// <summary>
    /// Initializes the state from the scanning state model
    /// </summary>
    private void InitializeState() {
      _isLiveBool = false;
      ItsSixGhzEnabledFlag = false;
      // _isSixGhzBandSelected is not computed here and stays false, so with the band flag also
      // false only ItsTwoFiveGhzAirtimeViewVisibilityFlag starts true.
      _isLive = _scanningStateModel.GetLiveStatusState();
      UpdateAirtimeVisibility();
    }

    /// <summary>
    /// Handles the event when live status is changed
    /// </summary>
    private void HandleLiveStatusChangeEvent() {
      _eventObjs.GetEvent<LiveStatusChangedEvent>().Subscribe(LiveStatusUpdate);
    }

    /// <summary>
    /// Handles the Adapter State Changes
    /// </summary>
    private void HandleAdapterStateChangeEvent() {
      _eventObjs.GetEvent<SweepDeviceStateChangedEvent>().Subscribe(IsLiveUpdate);
    }

    /// <summary>
    /// Handles Channel Band changed event
    /// </summary>
    private void HandleBandChangedEvent() {
      _eventObjs.GetEvent<ChannelBandChangedEvent>().Subscribe(ChannelBandChanged);
    }

    /// <summary>
    /// Updated for channel band change event
    /// </summary>
    void ChannelBandChanged(ChannelBand band) {
      // Any band other than SixGHz clears this flag.
      ItsSixGhzEnabledFlag = band == ChannelBand.SixGHz;
      UpdateAirtimeVisibility();
    }

    /// <summary>
    /// Updated for Live Status change event
    /// </summary>
    void LiveStatusUpdate(bool isLive) {
      _isLive = isLive;
      // Both live handlers use the same rule: true when the device state and the live status are
      // both true, or when the scanning state model reports sweep initialization. For example,
      // device true, live false and no initialization gives false, which selects one of the
      // airtime views.
      _isSixGhzBandSelected = (_isLiveBool && _isLive) || _scanningStateModel.GetSweepInitializationState();
      UpdateAirtimeVisibility();
    }
    /// <summary>
    /// Updated for Adapter State Change event
    /// </summary>
    void IsLiveUpdate(bool isLive) {
      _isLiveBool = isLive;
      _isSixGhzBandSelected = (_isLiveBool && _isLive) || _scanningStateModel.GetSweepInitializationState();
      UpdateAirtimeVisibility();
    }

    /// <summary>
    /// Updates Airtime band visibility
    /// </summary>
    private void UpdateAirtimeVisibility() {
      // The four expressions cover each combination of _isSixGhzBandSelected and
      // ItsSixGhzEnabledFlag exactly once, so each call leaves exactly one flag true. For example,
      // true and false sets only ItsTwoFiveGhzWaterfallViewVisibilityFlag.
      ItsSixGhzWaterfallViewVisibilityFlag = _isSixGhzBandSelected && ItsSixGhzEnabledFlag;
      ItsTwoFiveGhzWaterfallViewVisibilityFlag = _isSixGhzBandSelected && !ItsSixGhzEnabledFlag;
      ItsSixGhzAirtimeViewVisibilityFlag = !_isSixGhzBandSelected && ItsSixGhzEnabledFlag;
      ItsTwoFiveGhzAirtimeViewVisibilityFlag = !_isSixGhzBandSelected && !ItsSixGhzEnabledFlag;
    }

  }
}
