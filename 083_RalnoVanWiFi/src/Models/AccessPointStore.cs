/*
 * Holds the collected access points in a protected list kept beside a lock object, together with a
 * cutoff time and span, RSSI downsampling times, an event aggregator and app settings. MEF fills
 * the vendor factory by import, and IPartImportsSatisfiedNotification tells the class when its
 * imports are done.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Dynamic;

using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Services;

namespace RalnoVan.WiFi.Models
{
  public partial class AccessPointStore : IDisposable, IAccessPointStore, IPartImportsSatisfiedNotification
  {
    public const string LOAD_VENDOR_INFO_SETTINGS_KEY = "loadVendorInfo";
    public const string L_TIMER_DURATION_SETTINGS_KEY = "lTimerDuration";

    protected readonly TimeSpan _defaultCutoffTimeSpan;

    [Import]
    private VendorFactory _vendorFactory;
    private bool _disposed = false;
    protected readonly IEventAggregator _eventAggregator;
    private readonly IAppSettingsAccessor _appSettingsAccessor;
    protected List<IAccessPoint> _networkDataCollection;
    private SubscriptionToken _aggregationToken;
    /// <summary>
    /// Lock object for _networkDataCollection; it is protected so that subclasses can take the same
    /// lock.
    /// </summary>
    protected readonly object _networkDataCollectionLock = new object();
    private DateTime _rssiLastDownsampleTime;
    private TimeSpan _rssiDownsampleTimeSpan;
    public DateTime ItsCutoffTime { get; protected set; }
    public TimeSpan ItsCutoffTimeSpan { get; protected set; }
  }
}
