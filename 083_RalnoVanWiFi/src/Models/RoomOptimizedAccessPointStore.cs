/*
 * Extends AccessPointStore with a second list of downsampled access points, which has its own lock
 * and its own downsample time and span next to the base store's RSSI downsampling state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class RoomOptimizedAccessPointStore : AccessPointStore
  {
    private readonly List<IAccessPoint> _ShortDownsampledApList;
    private readonly object _ShortDownsampledApListLock = new object();
    private DateTime _shortRssiLastDownsampleTime;
    private TimeSpan _shortRssiDownsampleTimeSpan;
    public TimeSpan ItsShortTimeSpan { get; set; }
  }
}
