/*
 * Loads a saved JSON Wi-Fi snapshot from disk and replays it into the shared Wi-Fi collections.
 * OpenSnapshotFile reads and deserializes the file, then FillFromJson publishes a snapshot date
 * event and walks the data in a fixed order: access point radios and their BSSIDs, then neighbour
 * snapshots, then channel utilizations. Each BSSID is added to WiFiCollections and then passed to
 * AnalyticsEstimator with ItsDateTime and its own timestamp. Text fields for PHY type and channel
 * width are mapped to enums by substring tests whose order matters.
 */
using RalnoVan.AdapterData.Services;
using RalnoVan.AdapterData.Services.Snapshot;
using RalnoVan.Capture.Backend.Models;
using RalnoVan.Capture.PcapReader.Models;
using RalnoVan.Gps.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Wifi.Core;
using RalnoVan.WiFi.Core;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;

namespace RalnoVan.Capture.PcapReader.Services
{
    [Export]
    public partial class SnapshotReaderService
    {
        /// <summary>
        /// Set once by the importing constructor and used only to publish the CurrentSnapshotDate
        /// event.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// MEF fills this field import after the constructor has run, so it can only be used from
        /// later calls such as OpenSnapshotFile.
        /// </summary>
        [Import]
        private IWiFiCollections WiFiCollections;
        /// <summary>
        /// Fixed value passed as the first argument of every CurrentSnapshotDate event this class
        /// publishes.
        /// </summary>
        private readonly DateTime ProgramOpenedToDateTime = new DateTime(2023, 06, 13);
        private DateTime _itsDateTime;

        /// <summary>
        /// Whatever value this holds when FillFromJson runs is passed as the first time argument to
        /// every AnalyticsEstimator.UpdateAnalytics call; if never set it is DateTime's default.
        /// </summary>
        public DateTime ItsDateTime
        {
            get { return _itsDateTime; }
            set { _itsDateTime = value; }
        }

        /// <summary>
        /// MEF calls this constructor to supply the event aggregator.
        /// </summary>
        [ImportingConstructor]
        public SnapshotReaderService(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        private void StartSnapshots()
        {

        }
        private void Update()
        {

        }

        public void OpenSnapshotFile(string filename)
        {
            // A null or empty name, or a path that does not exist, returns silently with no event
            // published and nothing added.
            if (string.IsNullOrEmpty(filename))
            {
                return;
            }

            if (!File.Exists(filename))
            {
                return;
            }

            string text;
            // The whole file is read into memory before parsing; a Json.NET exception for
            // malformed text propagates to the caller.
            using (StreamReader streamReader = new StreamReader(filename))
            {
                text = streamReader.ReadToEnd();
            }

            FileJsonModel json = Newtonsoft.Json.JsonConvert.DeserializeObject<FileJsonModel>(text);
            FillFromJson(json);
        }

        // FillFromJson is shown the FileJsonModel json, which is the deserialized value of .JSON text
        private void FillFromJson(FileJsonModel i)
        {
            // A null model, FileData or Accesspoints list stops all processing, including
            // neighbours and utilizations.
            List<FileAccessPoint> data = i?.FileData?.Accesspoints;
            if (data == null)
            {
                return;
            }

            // The second date is the LastUpdated of the first GPS detail, or DateTime's default
            // when that list is empty.
            _eventAggregator.Publish(new CurrentSnapshotDate(ProgramOpenedToDateTime, (from o in i.Summary.Gpsdetails
                                                                                       select o.LastUpdated).FirstOrDefault()));

            foreach (FileAccessPoint accesspoint in i.FileData.Accesspoints)
            {
                // for each FileRadio in FileAccessPoint.Rawchannels
                foreach (FileRadio fileRadio in accesspoint.Rawchannels)
                {
                    // for each FileBssid in FileRadio.Bssids
                    foreach (FileBssid fileBssid in fileRadio.Bssids)
                    {
                        // The BSSID's own Ssid is assigned just after construction, so that is the
                        // value the property holds.
                        var bssidDetails = new BssidDetails(fileBssid.Mac, accesspoint.Ssid);

                        bssidDetails.Ssid = fileBssid.Ssid;
                        bssidDetails.ChannelInfo.PrimaryChannel = fileRadio.Primarychannel;
                        bssidDetails.ChannelInfo.ChannelWidth = ConvertChannelWidth(fileRadio.Channelwidth);
                        bssidDetails.Rssi = fileBssid.Rssi;

                        // Optional fields are copied only when present; a noise floor becomes a
                        // one-entry history list.
                        if (fileBssid.Rssirange.HasValue)
                        {
                            bssidDetails.RssiRange = fileBssid.Rssirange.Value;
                        }

                        if (fileBssid.Noisefloor.HasValue)
                        {
                            bssidDetails.NoiseDbmHistory = new List<double> { fileBssid.Noisefloor.Value };
                        }

                        if (fileBssid.Firsttimestamp.HasValue)
                        {
                            bssidDetails.FirstTimestamp = fileBssid.Firsttimestamp.Value;
                        }

                        if (fileBssid.Latesttimestamp.HasValue)
                        {
                            bssidDetails.LatestTimestamp = fileBssid.Latesttimestamp.Value;
                        }

                        foreach (var phyType in fileBssid.Phytypes)
                        {
                            bssidDetails.PhyTypes.Add(ConvertPhyType(phyType));
                        }

                        // Centerchannel is nullable, so a null value compares false here and the
                        // centre channel is left unset.
                        if (fileRadio.Centerchannel > 0u)
                        {
                            // The band comes from the radio's primary channel, as for the
                            // neighbours below: above 14 is 5 GHz, 14 or lower 2.4 GHz.
                            if (fileRadio.Primarychannel > 14u)
                            {
                                bssidDetails.ChannelInfo.SetChannel5GHz(fileRadio.Centerchannel.Value);
                            }
                            else
                            {
                                bssidDetails.ChannelInfo.SetChannel24GHz(fileRadio.Centerchannel.Value);
                            }
                        }

                        WiFiCollections.AddBssid(bssidDetails);

                        // Falls back to the radio's timestamp and writes it into the deserialized
                        // model before the Value read below.
                        if (!fileBssid.Timestamp.HasValue)
                        {
                            fileBssid.Timestamp = fileRadio.Timestamp;
                        }

                        AnalyticsEstimator.UpdateAnalytics(bssidDetails, ItsDateTime, fileBssid.Timestamp.Value);
                    }
                }
            }

            // Maps a BSSID number to an SSID string; used below to name neighbours, which are
            // constructed without one.
            Dictionary<ulong, string> dictionary = FileJsonModel.MakeNmiDict(i.FileData);

            // for each FileNeighborSnapshot in FileData.Neighborsnapshots
            foreach (FileNeighborSnapshot neighborsnapshot in i.FileData.Neighborsnapshots)
            {
                // Each neighbour becomes its own BssidDetails, built only from the neighbour entry
                // and the lookup above.
                BssidDetails bssidDetails = new BssidDetails(neighborsnapshot.Mac, null);
                if (neighborsnapshot.Noisefloor.HasValue)
                {
                    bssidDetails.NoiseDbm = neighborsnapshot.Noisefloor.Value;
                }

                bssidDetails.ChannelInfo.PrimaryChannel = neighborsnapshot.Primarychannel;

                if (neighborsnapshot.Centerchannel > 0u)
                {
                    if (neighborsnapshot.Primarychannel <= 14u)
                    {
                        bssidDetails.ChannelInfo.SetChannel24GHz(neighborsnapshot.Centerchannel.Value);
                    }
                    else
                    {
                        bssidDetails.ChannelInfo.SetChannel5GHz(neighborsnapshot.Centerchannel.Value);
                    }
                }

                ChannelWidth channelWidth = ConvertChannelWidth(neighborsnapshot.Channelwidth);
                // Width is applied only when the centre channel is above 14 or a primary channel
                // is set; for example primary 0 with no centre channel keeps the default width.
                if (bssidDetails.ChannelInfo.CenterChannel > 14u || bssidDetails.ChannelInfo.PrimaryChannel > 0u)
                {
                    bssidDetails.ChannelInfo.ChannelWidth = channelWidth;
                }

                if (dictionary.ContainsKey(neighborsnapshot.Bssid))
                {
                    bssidDetails.Ssid = dictionary[neighborsnapshot.Bssid];
                }

                WiFiCollections.AddBssid(bssidDetails);
                AnalyticsEstimator.UpdateAnalytics(bssidDetails, ItsDateTime, neighborsnapshot.Timestamp);
            }

            // Channels is the shared collection that utilizations are written into; no channel is
            // created here.
            ConcurrentDictionary<Channel, IChannelDetails> concurrentDictionary = WiFiCollections.Channels;
            foreach (FileChannelUtilization item in i.FileData.Channelutilizations)
            {
#pragma warning disable IDE0039 // Use local function
                // Matches on channel number alone, so only the first channel with that number
                // found by enumeration is updated.
                Func<KeyValuePair<Channel, IChannelDetails>, bool> predicate = (KeyValuePair<Channel, IChannelDetails> chan) => chan.Value.ChannelNumber == item.Channel;
#pragma warning restore IDE0039 // Use local function
                // When nothing matches, FirstOrDefault returns a default pair whose Value is null,
                // so the loop body is skipped.
                KeyValuePair<Channel, IChannelDetails> keyValuePair = concurrentDictionary.FirstOrDefault(predicate);
                // The break means the body runs at most once per utilization entry.
                while (keyValuePair.Value != null)
                {
                    keyValuePair.Value.ObservedUtil(item.Percentutilization);
                    keyValuePair.Value.IsUtilization24Ghz = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Checks run in order, so "ac" and "ax" are caught before the plain "a" test; "ax" gives
        /// PhyTypeAX, while "an" gives PhyTypeA. A null string throws.
        /// </summary>
        private PhyTypes ConvertPhyType(string phyTypeText)
        {
            if (phyTypeText.Contains("ac"))
            {
                return PhyTypes.PhyTypeAC;
            }

            if (phyTypeText.Contains("ax"))
            {
                return PhyTypes.PhyTypeAX;
            }

            if (phyTypeText.Contains("a"))
            {
                return PhyTypes.PhyTypeA;
            }

            if (phyTypeText.Contains("b"))
            {
                return PhyTypes.PhyTypeB;
            }

            if (phyTypeText.Contains("g"))
            {
                return PhyTypes.PhyTypeG;
            }

            if (phyTypeText.Contains("n"))
            {
                return PhyTypes.PhyTypeN;
            }

            return PhyTypes.PhyTypeUnknown;
        }

        /// <summary>
        /// "EightyPlusEighty" is tested before "Eighty" because it also contains "Eighty"; text
        /// matching no test, such as "Ten", falls back to 20 MHz. A null string throws.
        /// </summary>
        private ChannelWidth ConvertChannelWidth(string channelWidthText)
        {
            if (channelWidthText.Contains("Twenty"))
            {
                return ChannelWidth.ChannelWidth20Mhz;
            }

            if (channelWidthText.Contains("Forty"))
            {
                return ChannelWidth.ChannelWidth40Mhz;
            }

            if (channelWidthText.Contains("EightyPlusEighty"))
            {
                return ChannelWidth.ChannelWidthDouble80Mhz;
            }

            if (channelWidthText.Contains("Eighty"))
            {
                return ChannelWidth.ChannelWidth80Mhz;
            }

            if (channelWidthText.Contains("OneSixty"))
            {
                return ChannelWidth.ChannelWidth160Mhz;
            }

            return ChannelWidth.ChannelWidth20Mhz;
        }

        /*  for each FileChannelUtilization in FileData.Channelutilizations
            * check for matching channel in ConcurrentDictionary<Channel, IChannelDetails>
            * if found, update the channel utilization
        */
    }
}
