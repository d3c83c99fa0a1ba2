/*
 * Keeps a sliding time window of utilization lines for the 2.4 GHz and 5 GHz bands, with a
 * separate lock for each band's list. Every incoming sweep trims both lists to the window and
 * appends a copy of its line to the list for its band. ItsUtilizationData picks the band from the
 * selected channel and copies that list under its lock. It normalizes the copy for the channel
 * with UtilizationCalculator and converts the times into seconds within the window. The window
 * length comes from an app setting and follows its updates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Models;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Services;

namespace RalnoVan.NetworksPresenter.Office.Mac.ViewModels
{
    [Export]
    public class UtilizationViewModel : BaseGraphViewModel, IDisposable
    {
        private readonly IEventAggregator _eventAggregator;
        private IAppSettingsAccessor _settingsAccessor;

        /// <summary>
        /// Latest sweep received for each band; ItsUtilizationData takes the step size and start
        /// frequency from it.
        /// </summary>
        public ChannelSweepData _twoGhzChannelSweepData;
        public ChannelSweepData _fiveGhzChannelSweepData;

        public List<KeyValuePair<DateTime, float[]>> ItsTwoGhzUtilizationData { get { return _twoGhzUtilData; } internal set { _twoGhzUtilData = value; } }

        public List<KeyValuePair<DateTime, float[]>> ItsFiveGhzUtilizationData { get { return _fiveGhzUtilData; } internal set { _fiveGhzUtilData = value; } }

        private List<KeyValuePair<DateTime, float[]>> _fiveGhzUtilData;

        /// <summary>
        /// One lock per band list; both are created in Init before any event subscription.
        /// </summary>
        private object _twoGhzDataLock = null;
        private object _fiveGhzDataLock = null;

        private SubscriptionToken _deviceDataToken;

        private const int MAX_INSSIDER_2_4GHZ_Channel = 14;

        private List<KeyValuePair<DateTime, float[]>> _twoGhzUtilData;
        private NetworkChannel _channel;
        private TimeSpan _timeSpan;

        public List<KeyValuePair<float, int>> ItsUtilizationData
        {
            get
            {
                // Empty until a channel is selected, which also keeps ItsTwoGhzChannelFlag from
                // reading a null channel.
                if (ItsChannel == null)
				{
                    return new List<KeyValuePair<float, int>>();
                }

                ChannelSweepData chSweepData = ItsTwoGhzChannelFlag ? _twoGhzChannelSweepData : _fiveGhzChannelSweepData;
                // Also empty until a sweep for the selected channel's band has arrived.
                if (chSweepData == null)
                {
                    return new List<KeyValuePair<float, int>>();
                }

                var utilData = ItsTwoGhzChannelFlag ? ItsTwoGhzUtilizationData : ItsFiveGhzUtilizationData;
                var lockObject = ItsTwoGhzChannelFlag ? _twoGhzDataLock : _fiveGhzDataLock;
                // The list is copied under its band's lock so the calculation works on a snapshot
                // while sweeps keep arriving.
                IList<KeyValuePair<DateTime, float[]>> utilDataCopy = SafeOverTimeDataCopier.CloneList(utilData, lockObject);

                var calculator = new UtilizationCalculator(ItsChannel, utilDataCopy, chSweepData.ItsStepSizeHz, chSweepData.ItsStartFrequencyHz);
                List<KeyValuePair<DateTime, int>> normalizedData = calculator.NormalizeUtilizationData();

                // Times become seconds from the start of the window: with a 60 s span, a point
                // from 10 s ago maps to 50.
                return ConvertUtilDataToDrawingData(normalizedData, DateTime.Now.Subtract(ItsTimeSpan));
            }
        }

        #region Properties

        public NetworkChannel ItsChannel
        {
            get { return _channel; }
            private set { _channel = value; }
        }

        public bool ItsTwoGhzChannelFlag
        {
            // Channel numbers below 14 select the 2.4 GHz data; every other number selects the 5
            // GHz data.
            get { return ItsChannel.ItsChannelNumber < MAX_INSSIDER_2_4GHZ_Channel; }
        }

        public TimeSpan ItsTimeSpan
        {
            get { return _timeSpan; }
            private set { _timeSpan = value; }
        }
        #endregion

        #region Constructor
        [ImportingConstructor]
        public UtilizationViewModel(IEventAggregator eventAggregator, IAppSettingsAccessor settingsAccessor)
        {
            _eventAggregator = eventAggregator;
            _settingsAccessor = settingsAccessor;

            // The setting is in seconds, e.g. 300 gives a five-minute window.
            ItsTimeSpan = new TimeSpan(0, 0, _settingsAccessor.ReadDefaultSetting<int>("applicationTimeSpanSeconds"));

            Init();
        }

        private void Init()
        {
            _twoGhzDataLock = new object();
            _fiveGhzDataLock = new object();
            ItsTwoGhzUtilizationData = new List<KeyValuePair<DateTime, float[]>>();
            _fiveGhzUtilData = new List<KeyValuePair<DateTime, float[]>>();

            // Subscribing last means the handlers never lock on a null object.
            SubscribeToEvents();
        }

        private void SubscribeToEvents()
        {
            _eventAggregator.GetEvent<NetworkChannelSelectedEvent>().Subscribe(NetworkChannelSelected);
            _deviceDataToken = _eventAggregator.GetEvent<DensityDataProcessor_NewChannelDataAvailableEvent>().Subscribe(DeviceData_MessageReceived, true);
            // The filter passes only updates of the time span setting to the handler.
            _eventAggregator.GetEvent<AppSettingUpdatedEvent<int>>().Subscribe(AppSettingUpdatedEventHandler, ThreadOption.PublisherThread, false, a => (a.Key == "applicationTimeSpanSeconds"));
        }

        #endregion

        internal List<KeyValuePair<float, int>> ConvertUtilDataToDrawingData(IEnumerable<KeyValuePair<DateTime, int>> normalizedData, DateTime timeCuttoff)
        {
            return normalizedData.Select(i => new KeyValuePair<float, int>((float)i.Key.Subtract(timeCuttoff).TotalSeconds, i.Value)).ToList();
        }



        public void AppSettingUpdatedEventHandler(AppSetting<int> appSettings)
        {
            // A new span takes effect at the next trim and the next read of ItsUtilizationData;
            // stored entries are not trimmed here.
            ItsTimeSpan = new TimeSpan(0, 0, appSettings.NewValue);
        }

        #region event handlers

        internal void DeviceData_MessageReceived(ChannelSweepData densityData)
        {
            lock (_twoGhzDataLock)
			{
                // Both bands are trimmed on every sweep, so the band that is not being swept still
                // ages out.
                DeleteOldUtilData(ItsTwoGhzUtilizationData, DateTime.Now);

                if (densityData != null && densityData.ItsChannelBand == RalnoVan.WiFi.Enums.ChannelBand.ChannelBand_2_4Ghz)
				{
                    _twoGhzChannelSweepData = densityData;
                    // The line is cloned so the stored history does not change if the sweep's
                    // array is reused.
                    ItsTwoGhzUtilizationData.Add(new KeyValuePair<DateTime, float[]>(DateTime.Now, densityData.ItsUtilizationLine.Clone() as float[]));
                }
            }

            lock (_fiveGhzDataLock)
            {
                DeleteOldUtilData(ItsFiveGhzUtilizationData, DateTime.Now);

                if (densityData != null && densityData.ItsChannelBand == RalnoVan.WiFi.Enums.ChannelBand.ChannelBand_5Ghz)
                {
                    _fiveGhzChannelSweepData = densityData;
                    _fiveGhzUtilData.Add(new KeyValuePair<DateTime, float[]>(DateTime.Now, densityData.ItsUtilizationLine.Clone() as float[]));
                }
            }

            // Raised once both locks are released.
            RaiseDataSourceUpdatedEvent();
        }

        private void NetworkChannelSelected(NetworkChannel channel)
        {
            ItsChannel = channel;
            RaiseDataSourceUpdatedEvent();
		}

        #endregion


        internal void DeleteOldUtilData(IList<KeyValuePair<DateTime, float[]>> utilData, DateTime currentTime)
        {
            DateTime cutoffTime = currentTime.Subtract(ItsTimeSpan);
            int indexOfDataToDelete = 0;
            // The index advances only when an entry is kept, because RemoveAt shifts the next
            // entry into the current slot. Example: with a 60 s span, entries aged 90, 70 and 10 s
            // leave only the 10 s one.
            while (indexOfDataToDelete < utilData.Count)
            {
                if (utilData[indexOfDataToDelete].Key < cutoffTime)
                {
                    utilData.RemoveAt(indexOfDataToDelete);
                }
                else
                {
                    indexOfDataToDelete++;
                }
            }
        }

        #region IDispose

        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        private void UnsubscribeFromEvents()
        {
            // Removes the sweep data subscription; the other two subscriptions keep no token.
            _eventAggregator.GetEvent<DensityDataProcessor_NewChannelDataAvailableEvent>().Unsubscribe(_deviceDataToken);
        }

        #endregion
    }
}
