/*
 * Holds the shared scan view state: the scanning mode, the selected network, access point and
 * client, and flags for live data, airtime and file playback. MEF builds it through the importing
 * constructor and supplies the IEventAggregator. The selection methods keep the three selections
 * consistent from the top down. Selecting a lower level fills in its parents, and selecting a
 * higher level clears the levels below it. Each selection method, plus ApplyScanningState and
 * ReloadScanningState, sets the mode and publishes ScanningStateChangedEvent. ResetScanSelection
 * changes the mode without publishing anything.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using System;
using System.ComponentModel.Composition;

namespace RalnoVan.WiFiAnalytics.Models
{
    [Export]
    public partial class ScanningStateModel
    {
        // Backfield Variables ************************************************
        private IEventAggregator mEventAggregator;
        /// <summary>
        /// Selections and ReloadScanningState set this to FreezeFrame. ApplyScanningState and
        /// ResetScanSelection return it to StandardPersistence.
        /// </summary>
        private ScanningState itsScanningState;
        private IEssidDetails itsSelectedEssid;
        private IBssidDetails itsSelectedBssid;
        private IClientDetails itsSelectedClient;
        /// <summary>
        /// DateTime.MinValue serves as the cleared value. It is set when live data is switched on
        /// and on reset.
        /// </summary>
        private DateTime itsScanDateTime;
        private bool itsIsLiveDataFlag;
        /// <summary>
        /// ReloadScanningState and SelectEssid set this to true, and ResetScanSelection clears it.
        /// SelectBssid and SelectClient leave it unchanged.
        /// </summary>
        private bool itsHasAirtimeFlag;
        private int itsTimeGraphScalingFactor;
        private bool itsPlayingWsxFileFlag;
        private TonicCaptureType itsCaptureType;
        private bool itsSpectrumAnalyzerSetAsPrimaryFlag;
        private ChannelBand itsCaptureRadioBand;
        private IEssidDetails mItsThresholdEssidDetails;

        // Public Memebers ****************************************************
        public ScanningState ItsScanningState { get => itsScanningState; private set => itsScanningState = value; }
        public IEssidDetails ItsSelectedEssid { get => itsSelectedEssid; private set => itsSelectedEssid = value; }
        public IBssidDetails ItsSelectedBssid { get => itsSelectedBssid; private set => itsSelectedBssid = value; }
        public IClientDetails ItsSelectedClient { get => itsSelectedClient; private set => itsSelectedClient = value; }
        public DateTime ItsScanDateTime { get => itsScanDateTime; set => itsScanDateTime = value; }
        public bool ItsIsLiveDataFlag { get => itsIsLiveDataFlag; private set => itsIsLiveDataFlag = value; }
        public bool ItsHasAirtimeFlag { get => itsHasAirtimeFlag; set => itsHasAirtimeFlag = value; }
        public int ItsTimeGraphScalingFactor { get => itsTimeGraphScalingFactor; set => itsTimeGraphScalingFactor = value; }
        public bool ItsPlayingWsxFileFlag { get => itsPlayingWsxFileFlag; set => itsPlayingWsxFileFlag = value; }
        public TonicCaptureType ItsCaptureType { get => itsCaptureType; set => itsCaptureType = value; }
        public bool ItsSpectrumAnalyzerSetAsPrimaryFlag { get => itsSpectrumAnalyzerSetAsPrimaryFlag; set => itsSpectrumAnalyzerSetAsPrimaryFlag = value; }
        public ChannelBand ItsCaptureRadioBand { get => itsCaptureRadioBand; set => itsCaptureRadioBand = value; }
        public IEssidDetails ItsThresholdEssidDetails { get => mItsThresholdEssidDetails; set => mItsThresholdEssidDetails = value; }

        // Constructors ********************************************************
        [ImportingConstructor]
        public ScanningStateModel(IEventAggregator eventAggregator)
        {
            mEventAggregator = eventAggregator;
            // Defaults are a time graph scale of 1, standard persistence mode and no file
            // playback. Nothing is published during construction.
            ItsTimeGraphScalingFactor = 1;
            ItsScanningState = ScanningState.StandardPersistence;
            ItsPlayingWsxFileFlag = false;
        }

        #region ****** Public Methods ******
        /// <summary>
        /// Turning live data on clears the scan timestamp to DateTime.MinValue. Turning it off
        /// keeps whatever timestamp was already set.
        /// </summary>
        public void SetLiveDataFlag(bool liveData)
        {
            ItsIsLiveDataFlag = liveData;
            if (ItsIsLiveDataFlag)
            {
                ItsScanDateTime = DateTime.MinValue;
            }
        }

        #endregion

        /// <summary>
        /// Returns to StandardPersistence and announces the change. Unlike ResetScanSelection, it
        /// keeps the current selections.
        /// </summary>
        internal void ApplyScanningState()
        {
            ItsScanningState = ScanningState.StandardPersistence;
            mEventAggregator.GetEvent<ScanningStateChangedEvent>().Publish(ItsScanningState);
        }

        /// <summary>
        /// ItsHasAirtimeFlag is set after the publish, so subscribers handling the event still read
        /// its earlier value.
        /// </summary>
        internal void ReloadScanningState()
        {
            ItsScanningState = ScanningState.FreezeFrame;
            mEventAggregator.GetEvent<ScanningStateChangedEvent>().Publish(ItsScanningState);
            ItsHasAirtimeFlag = true;
        }

        /// <summary>
        /// Selecting a network clears the access point and client below it. Here all state,
        /// including the airtime flag, is assigned before the publish.
        /// </summary>
        internal void SelectEssid(IEssidDetails essid)
        {
            ItsScanningState = ScanningState.FreezeFrame;
            ItsSelectedEssid = essid;
            ItsSelectedBssid = null;
            ItsSelectedClient = null;
            ItsHasAirtimeFlag = true;
            mEventAggregator.GetEvent<ScanningStateChangedEvent>().Publish(ItsScanningState);

        }

        /// <summary>
        /// A null bssid still freezes the view and clears the client, but keeps the previous access
        /// point and network. A non-null bssid also selects its parent network.
        /// </summary>
        internal void SelectBssid(IBssidDetails bssid)
        {
            ItsScanningState = ScanningState.FreezeFrame;
            ItsSelectedClient = null;
            if (bssid != null)
            {
                ItsSelectedBssid = bssid;
                ItsSelectedEssid = bssid.ItsEssidDetails;
            }
            mEventAggregator.GetEvent<ScanningStateChangedEvent>().Publish(ItsScanningState);
        }

        /// <summary>
        /// Unlike SelectBssid, a null client is stored, which clears the client selection while
        /// keeping the access point and network.
        /// </summary>
        internal void SelectClient(IClientDetails client)
        {
            ItsScanningState = ScanningState.FreezeFrame;
            ItsSelectedClient = client;
            if (client != null)
            {
                // The access point is taken from the client even when it is null. The network
                // changes only when that access point exists; otherwise the previous network stays
                // selected.
                ItsSelectedBssid = client.ItsBssidDetails;
                if (client.ItsBssidDetails != null)
                {
                    ItsSelectedEssid = client.ItsBssidDetails.ItsEssidDetails;
                }
            }

            mEventAggregator.GetEvent<ScanningStateChangedEvent>().Publish(ItsScanningState);
        }

        /// <summary>
        /// Clears the timestamp, all three selections and the airtime flag, and returns to
        /// StandardPersistence. No ScanningStateChangedEvent is published, so listeners are not
        /// told of this change.
        /// </summary>
        internal void ResetScanSelection()
        {
            ItsScanDateTime = DateTime.MinValue;
            ItsSelectedEssid = null;
            ItsSelectedBssid = null;
            ItsHasAirtimeFlag = false;
            ItsSelectedClient = null;
            ItsScanningState = ScanningState.StandardPersistence;
        }
    }
}
