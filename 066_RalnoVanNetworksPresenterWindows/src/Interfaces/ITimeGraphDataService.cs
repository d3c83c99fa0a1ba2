/*
 * Feeds time graphs with data: timestamped capture channel history, spectrum values over time,
 * Wi-Fi statistics segments, device segments picked by a nullable graph type, and the earliest and
 * latest times spanned.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.Inssider.Windows.Enums;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.NetworksPresenter.Windows.Interfaces
{
    public interface ITimeGraphDataService
    {
        #region Time Graph properties and methods

        /// <summary>
        /// Maps an Int32 key to a queue of timestamped Channel entries; concurrent collections let
        /// writers and readers work on different threads.
        /// </summary>
        ConcurrentDictionary<Int32, ConcurrentQueue<Tuple<DateTime, Channel>>> ItsAdapterCaptureChannelTimeList { get; }

        ConcurrentQueue<KeyValuePair<DateTime, Double>> ItsSpectrumTimeDataList { get; }

        ObservableTimeSegmentCollection<WiFiStatsTimeSegment> ItsWiFiStatsTimeSegmentCollection { get; }

        ObservableTimeSegmentCollection<DeviceTimeSegment> GetTimeSegmentCollection(TimeGraphsType? timeGraphsType);

        DateTime GetTimeGraphsDataLatestTime();

        DateTime GetTimeGraphsDataInitialTime();

        #endregion
    }
}
