/*
 * Holds the state of the sweep device manager that MEF exports as ISweepDeviceManager. It keeps
 * the injected event aggregator, data model, window and logger services, and the WiSpy and WiPry
 * config strategies. It also keeps capture and radio-band flags, a cancellation source, a blocking
 * queue of sweep data, and the current and pending devices.
 */
namespace RalnoVan.Tonic.SweepDevice.Services
{
  using RalnoVan.Infrastructure.Events;
  using RalnoVan.Tonic.Common.Enums;
  using RalnoVan.Tonic.Common.Interfaces;
  using RalnoVan.Tonic.SweepDevice.Interfaces;
  using RalnoVan.UnilyticsLogger.Interfaces;
  using RalnoVan.WiPry.Interfaces;
  using RalnoVan.WiSpy.Interfaces;
  using RalnoVan.WiSpy.Models;
  using System;
  using System.Collections.Concurrent;
  using System.ComponentModel.Composition;
  using System.Threading;

  [Export(typeof(ISweepDeviceManager))]
  public partial class TonicSweepDeviceManager : ISweepDeviceManager, IAppDataCollector, IDisposable
  {
    private const int SWEEP_POINTS = 100;
    private const bool DEFAULT_NOTCHINDEX_IS_FULLSPAN = true;
    private const bool DEFAULT_IS_RFEFILTER = false;
    private readonly IEventAggregator _EventAggregator;
    private readonly IWsxDataModel _WsxDataModel;
    private readonly ISweepDataWindowService _SweepDataWindowService;
    private readonly ISweepLoggerService _SweepLoggerService;
    private readonly IWiSpyDeviceConfigStrategy _ConfigStrategyWiSpy;
    private readonly IWiPryDeviceConfigStrategy _ConfigStrategyWiPry;
    private bool _WasCaptureStartedFlag;
    private SweepDeviceRadioBand _RadioBandFlag;
    private CancellationTokenSource _updateRadioBandTokenSourceTemp;

    /// <summary>
    /// BlockingCollection gives a thread-safe producer/consumer queue of sweep data events. Being
    /// protected, derived classes can reach it directly.
    /// </summary>
    protected BlockingCollection<SweepDataEventArgs> _blockingSweepCollection;
    private ISweepDevice _PendingSweepDevice;
    private bool _DisposedFlag;

    /// <summary>
    /// The private setter means only this class can change which device is current.
    /// </summary>
    public ISweepDevice ItsCurrentSweepDevice { get; private set; }

    /// <summary>
    /// Public get and set, so any caller may change this flag at any time.
    /// </summary>
    public bool ItsConfigureCaptureShouldWaitFlag { get; set; }
  }
}
