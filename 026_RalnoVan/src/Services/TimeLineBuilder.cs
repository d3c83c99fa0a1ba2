using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RalnoVan.Chrome.Helper;
using RalnoVan.Controller;
using RalnoVan.Helper;
using RalnoVan.Interface;
using RalnoVan.Model.Interface;
using RalnoVan.View;
using RalnoVan.WiFi.Interfaces;
using static RalnoVan.View.TimeGraphLines;

namespace RalnoVan.Services
{
    /// <summary>
    /// This class provides means to add graph lines owned by {@link TimeGraphLines} object. The tailing and tail size logic is taken
    /// care of by this class.
    /// </summary>
    public class TimeLineBuilder
    {
        internal TimeGraphLine itsTimeGraphLine;
        internal TimeGraphLines itsTimeGraphLines;

        private readonly IDataWindow itsDataWindow;
        private readonly IDecoratedWiFiDataProvider itsDecoratedWiFiDataProvider;

        public TimeLineBuilder(TimeGraphLines timeGraphLines, IDataWindow dataWindow, IDecoratedWiFiDataProvider decoratedWiFiDataProvider)
        {
            this.itsTimeGraphLines = timeGraphLines;
            this.itsDataWindow = dataWindow;
            this.itsDecoratedWiFiDataProvider = decoratedWiFiDataProvider;
        }

        /// <summary>
        /// Given an NetworkDataGroup (SSID, MAC, or Radio Band), create a time graph line for that network.
        /// </summary>
        /// <param name="row"></param>
        public void BuildLinesForRadioGroups(IWifiTableRow row)
        {
            if (row == null)
            {
                throw new ArgumentNullException(nameof(row));
            }
            if (!row.ItsGroupApList.Any())
            {
                return;
            }
            // Only the first access point names and identifies the line; the line id is that AP's
            // BSSID as an unsigned number.
            IAccessPoint membersAp = row.ItsGroupApList.First();
            itsTimeGraphLine =
                new TimeGraphLine(membersAp.ItsBssid.ItsUlongValue, row.ItsColor.ToSystemDrawingColor())
                {
                    ItsName = membersAp.FetchAlias() ?? row.ItsSsidString,
                };

            CreateGraphLineFromApList(row, membersAp);
        }

        /// <summary>
        /// This method creates a graph line for each access point of the row, using alias or SSID.
        /// </summary>
        /// <param name="row">IWifiTableRow to create new graph line for</param>
        public void BuildLinesForEssidGroups(IWifiTableRow row)
        {
            foreach (IAccessPoint membersAp in row.ItsGroupApList)
            {
                // An undecorated AP is skipped; later APs in the row still get their lines.
                WifiDataDecoration decoratedData = itsDecoratedWiFiDataProvider.TryGetDecoratedRadioForAp(membersAp);
                if (decoratedData == null)
                {
                    continue;
                }

                // Each AP gets its own line keyed by its BSSID, replacing itsTimeGraphLine on
                // every pass.
                itsTimeGraphLine =
                    new TimeGraphLine(membersAp.ItsBssid.ItsUlongValue, decoratedData.ItsColor.ToSystemDrawingColor()){
                        ItsName = !string.IsNullOrWhiteSpace(row.ItsApAliasString) ? row.ItsApAliasString : membersAp.ItsSsid };

                CreateGraphLineFromApList(row, membersAp);
            }
        }

        /// <summary>
        /// This function takes the IWifiTableRow and IAccessPoint to graph it's RSSI History, merges the still valid points of an
        /// existing line for the same network and stores the line.
        /// </summary>
        /// <param name="row">IWifiTableRow of the graph line we want to create</param>
        /// <param name="membersAp">IAccessPoint to graph</param>
        private void CreateGraphLineFromApList(IWifiTableRow row, IAccessPoint membersAp)
        {
            // if this is true, we want to add its points to our graph
            if (row.ItsGraphFlag)
            {
                UpdateTimeGraphLineForAccessPoint(membersAp);
            }

            // Hidden rows are still stored and merged so their kept history survives when they are
            // shown again.
            this.itsTimeGraphLine.ItsVisibleFlag = row.ItsGraphFlag;

            // This is a lock in case we access while removing or adding a time graph line. 
            object lockObject = this.itsTimeGraphLines.ItsLockObject;
            bool lockTaken = false;
            try
            {
                // Check, merge and store happen under the shared lock so a concurrent add or
                // remove cannot interleave between them.
                Monitor.Enter(lockObject, ref lockTaken);
                if (DoesTimeGraphLineExistInList())
                {
                    MergeExistingTimeGraphPoints();
                }
                // Overwrites any existing line with this id; its kept points were copied in first.
                this.itsTimeGraphLines.ItsTimeGraphLineList[this.itsTimeGraphLine.ItsIdentifier] = this.itsTimeGraphLine;
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(lockObject);
                }
            }
        }

        /// <summary>
        /// This function copies the still valid points of the existing time graph line to the front of the new one.
        /// </summary>
        private void MergeExistingTimeGraphPoints()
        {
            List<TimeGraphLine.TimeGraphPoint> existingPoints = this.itsTimeGraphLines.ItsTimeGraphLineList[this.itsTimeGraphLine.ItsIdentifier].ItsPointsList
                .Where(ShouldKeepTimeGraphPoint)
                .ToList();

            // Old points are sorted and placed ahead of the new ones so the list stays in time
            // order.
            existingPoints.Sort((first, second) => first.ItsTimeStamp.CompareTo(second.ItsTimeStamp));

            this.itsTimeGraphLine.ItsPointsList.InsertRange(0, existingPoints);
        }

        /// <summary>
        /// This function checks to see if we already added a time graph line for the given network.
        /// </summary>
        /// <returns></returns>
        private bool DoesTimeGraphLineExistInList()
        {
            return this.itsTimeGraphLines.ItsTimeGraphLineList.ContainsKey(this.itsTimeGraphLine.ItsIdentifier);
        }

        /// <summary>
        /// This function takes a IAccessPoint and adds the points to the graph line for that AP from the time window defined in
        /// the Graph Data Window.
        /// </summary>
        /// <param name="accessPoint">AccessPoint to get Rssi History data from</param>
        private void UpdateTimeGraphLineForAccessPoint(IAccessPoint accessPoint)
        {
            int offset = 0;
            var rssiHistoryList = accessPoint.ItsRssiData.GetRssiHistorySinceTimeThreshold(this.itsDataWindow.ItsTailTime);

            // No history leaves the line empty and skips the forward fill.
            if (rssiHistoryList.Count == 0) return;

            var prevRssiData = rssiHistoryList.First();
            foreach (var rssiData in rssiHistoryList)
            {
                if (rssiData.Key > prevRssiData.Key.AddMilliseconds(5 * 1000))
                {
                    // Samples more than 5 s after the previous one get an extra point 5 s after the
                    // previous sample, so the line holds its level until the next reading.
                    this.itsTimeGraphLine.AddPoint(rssiData.Value, 0, prevRssiData.Key.AddMilliseconds(5 * 1000), offset);
                }

                offset = 0;

                this.itsTimeGraphLine.AddPoint(rssiData.Value, 0, rssiData.Key, offset);

                prevRssiData = rssiData;
            }

            // The last sample is extended in 5 s steps until the window's tail time.
            this.FillTimeGraphLineFromDateWindowStart(prevRssiData, offset);
        }

        /// <summary>
        /// Take the latest data point and create a point every five seconds after it, up to the tail time of the data window.
        /// </summary>
        /// <param name="rssiPoint"></param>
        /// <param name="originalOffsetValue">offset to be added</param>
        internal void FillTimeGraphLineFromDateWindowStart(KeyValuePair<DateTime, int> rssiPoint, int originalOffsetValue)
        {
            double secondsToAddAfterPointToStop;

            var currentOffsetValue = originalOffsetValue;

            int outerIterator = 1;
            // Example: last sample at 10:00:00 with tail time 10:00:12 adds points at 10:00:05 and
            // 10:00:10 with offsets 1 and 2.
            for (; rssiPoint.Key.AddMilliseconds(5 * 1000 * outerIterator) < itsDataWindow.ItsTailTime; ++outerIterator)
            {
                ++currentOffsetValue;
                secondsToAddAfterPointToStop = 5 * 1000 * outerIterator;
                this.itsTimeGraphLine.AddPoint(rssiPoint.Value, 0, rssiPoint.Key.AddMilliseconds(secondsToAddAfterPointToStop), currentOffsetValue);
            }
        }

        /// <summary>
        /// This function decides which points of an existing TimeGraphLine have not expired yet.
        /// </summary>
        /// <param name="timeGraphPoint">TimeGraphLine.TimeGraphPoint to check if expired</param>
        /// <returns>Whether or not this point should be kept</returns>
        private bool ShouldKeepTimeGraphPoint(TimeGraphLine.TimeGraphPoint timeGraphPoint)
        {
            // Indexing [0] means an empty new line throws ArgumentOutOfRangeException instead of
            // dropping every point.
            for (int i = 0, n = this.itsTimeGraphLine.ItsPointsList.Count; i < n; ++i)
            {
                // Keeps an old point only if it is earlier than the new line's first point and no
                // more than 10 s before the tail time.
                if ((timeGraphPoint.ItsTimeStamp < itsTimeGraphLine.ItsPointsList[0].ItsTimeStamp) &&
                    (timeGraphPoint.ItsTimeStamp >= this.itsDataWindow.ItsTailTime.Subtract(new TimeSpan(0, 0, 10))))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
