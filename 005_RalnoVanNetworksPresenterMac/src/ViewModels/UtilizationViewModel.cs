/*
 * Keeps a rolling history of channel-utilization sweeps for 2.4 GHz and 5 GHz and turns it into
 * graph points for the selected channel. Each sweep event trims entries older than the configured
 * span from both histories. It then appends a copy of the sweep's utilization line to the list for
 * its band, with each list guarded by its own lock. Channel selections and new sweeps both raise
 * the data-source update. Reading ItsUtilizationData clones the chosen band's list under its lock,
 * normalizes it for the channel and converts times into seconds from the start of the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiSpy.Events;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.Infrastructure.Models;
using RalnoVan.WiSpy.Services;
using RalnoVan.Inssider.Office.Events;

namespace RalnoVan.NetworksPresenter.Mac.ViewModels
{
	[Export]
	public class UtilizationViewModel : BaseGraphViewModel, IDisposable
	{
		private readonly IEventAggregator _eventAggregator;
		private IAppSettingsAccessor _settingsAccessor;

		/// <summary>
		/// Latest sweep for each band, kept for the step size and start frequency the calculator
		/// needs. It is null until a sweep for that band arrives.
		/// </summary>
		public ChannelSweepData _twoGhzChannelSweepData;
		public ChannelSweepData _fiveGhzChannelSweepData;

		/// <summary>
		/// Each entry pairs an arrival time with a copy of one sweep's utilization line. Entries
		/// are only appended, so they stay in time order.
		/// </summary>
		private List<KeyValuePair<DateTime, float[]>> _fiveGhzUtilizationData;
		private object _fiveGhzUtilizationDataLock;
		private object _twoGhzUtilizationDataLock;
		private SubscriptionToken _token;

		/// <summary>
		/// Channels numbered below this count as 2.4 GHz, so channel 11 uses the 2.4 GHz history
		/// and channel 36 uses the 5 GHz history.
		/// </summary>
		private const int FIRST_5GHZ_CHANNEL = 14;
		private List<KeyValuePair<DateTime, float[]>> _twoGhzUtilizationData;
		private NetworkChannel _channel;
		private TimeSpan _graphSpan;


		public List<KeyValuePair<DateTime, float[]>> ItsTwoGhzUtilizationData
		{
			get { return _twoGhzUtilizationData; }
			internal set { _twoGhzUtilizationData = value; }
		}

		public List<KeyValuePair<DateTime, float[]>> ItsFiveGhzUtilizationData
		{
			get { return _fiveGhzUtilizationData; }
			internal set { _fiveGhzUtilizationData = value; }
		}

		/// <summary>
		/// Returns an empty list when no channel is selected or when no sweep has arrived yet for
		/// the channel's band. The history is cloned under its lock, so the calculator works on a
		/// snapshot while new sweeps are being appended.
		/// </summary>
		public List<KeyValuePair<float, int>> ItsUtilizationData
		{
			get
			{
				if(ItsChannel == null)
				{
					return new List<KeyValuePair<float, int>>();
				}
				var channelSweepData = ItsTwoGhzChannelFlag
					? _twoGhzChannelSweepData
					: _fiveGhzChannelSweepData;
				if(channelSweepData == null)
				{
					return new List<KeyValuePair<float, int>>();
				}

				var utilizationData = ItsTwoGhzChannelFlag ? ItsTwoGhzUtilizationData : ItsFiveGhzUtilizationData;
				object lockingObj = ItsTwoGhzChannelFlag ? _twoGhzUtilizationDataLock : _fiveGhzUtilizationDataLock;
				var cloned = SafeOverTimeDataCopier.CloneList(utilizationData, lockingObj);
				var utilizationCalc = new UtilizationCalculator(ItsChannel, cloned,
					channelSweepData.ItsStepSizeHz, channelSweepData.ItsStartFrequencyHz);
				var normalizedData = utilizationCalc.NormalizeUtilizationData();
				// Times are measured from now minus the span. With a 60 s span at 12:01:00, an
				// entry from 12:00:30 gets x = 30.
				return ToList(normalizedData, DateTime.Now.Subtract(ItsTimeSpan));
			}
		}

		public NetworkChannel ItsChannel
		{
			get { return _channel; }
			private set { _channel = value; }
		}

		public bool ItsTwoGhzChannelFlag
		{
			// Requires a non-null channel, which ItsUtilizationData checks before reading this
			// flag.
			get { return ItsChannel.ItsChannelNumber < FIRST_5GHZ_CHANNEL; }
		}

		public TimeSpan ItsTimeSpan
		{
			get { return _graphSpan; }
			private set { _graphSpan = value; }
		}

		[ImportingConstructor]
		public UtilizationViewModel(IEventAggregator eventAggregator, IAppSettingsAccessor settingsAccessor)
		{
			_eventAggregator = eventAggregator;
			_settingsAccessor = settingsAccessor;
			// Read once at construction and kept current by the setting-updated subscription. A
			// shorter span takes effect at the next trim and the next read.
			ItsTimeSpan = new TimeSpan(0, 0, _settingsAccessor.ReadDefaultSetting<int>("applicationTimeSpanSeconds"));
			SetupData();
		}

		private void SetupData()
		{
			_fiveGhzUtilizationDataLock = new object();
			_twoGhzUtilizationDataLock = new object();
			ItsTwoGhzUtilizationData = new List<KeyValuePair<DateTime, float[]>>();
			_fiveGhzUtilizationData = new List<KeyValuePair<DateTime, float[]>>();
			SetupEvents();
		}

		private void SetupEvents()
		{
			_eventAggregator.GetEvent<NetworkChannelSelectedEvent>().Subscribe(OnUtilizationChannelChanged);
			// The token is kept so that Dispose can remove this subscription.
			_token = _eventAggregator.GetEvent<DensityDataProcessor_NewChannelDataAvailableEvent>()
				.Subscribe(OnNewChannelSweepAvailable, keepSubscriberReferenceAlive: true);
			_eventAggregator.GetEvent<AppSettingUpdatedEvent<int>>().Subscribe(
				AppSettingUpdatedEventHandler,
				ThreadOption.PublisherThread,
				false,
				e => e.Key == "applicationTimeSpanSeconds");
		}

		/// <summary>
		/// Example: with an earliest time of 12:00:00, the pair (12:00:45, 7) becomes (45f, 7).
		/// </summary>
		internal List<KeyValuePair<float, int>> ToList(IEnumerable<KeyValuePair<DateTime, int>> enumerable, DateTime earliestTime)
		{
			return enumerable
				.Select(
					pa => new KeyValuePair<float, int>((float)pa.Key.Subtract(earliestTime).TotalSeconds, pa.Value))
				.ToList();
		}

		public void AppSettingUpdatedEventHandler(AppSetting<int> appSettings)
		{
			ItsTimeSpan = new TimeSpan(0, 0, appSettings.NewValue);
		}

		/// <summary>
		/// Both bands are trimmed on every call, including a null sweep or a sweep from the other
		/// band, so a band that gets no new sweeps still ages out. The utilization line is cloned,
		/// so the stored history does not share an array with the sweep object.
		/// </summary>
		internal void OnNewChannelSweepAvailable(ChannelSweepData updatedSweepData)
		{
			lock(_twoGhzUtilizationDataLock) {
				removeOldTimePoints(ItsTwoGhzUtilizationData, DateTime.Now);
				if (updatedSweepData != null && updatedSweepData.ItsChannelBand == WiFi.Enums.ChannelBand.TWO_POINT_4_GHZ)
				{
					_twoGhzChannelSweepData = updatedSweepData;
					ItsTwoGhzUtilizationData.Add(
						new KeyValuePair<DateTime, float[]>(DateTime.Now, updatedSweepData.ItsUtilizationLine.Clone() as float[]));
				}
			}
			lock (_fiveGhzUtilizationDataLock)
			{
				removeOldTimePoints(ItsFiveGhzUtilizationData, DateTime.Now);
				if (updatedSweepData != null && updatedSweepData.ItsChannelBand == WiFi.Enums.ChannelBand.FIVE_GHZ)
				{
					_fiveGhzChannelSweepData = updatedSweepData;
					_fiveGhzUtilizationData.Add(
						new KeyValuePair<DateTime, float[]>(DateTime.Now, updatedSweepData.ItsUtilizationLine.Clone() as float[]));
				}
			}
				
			// Raised after both locks are released, so handlers that read ItsUtilizationData can
			// take the locks.
			RaiseDataSourceUpdatedEvent();
		}

		private void OnUtilizationChannelChanged(NetworkChannel updatedChannel)
		{
			ItsChannel = updatedChannel;
			RaiseDataSourceUpdatedEvent();
		}

		/// <summary>
		/// The index does not advance after a removal, so the item that shifts into slot i is also
		/// tested. Example: with a 60 s span at 12:01:00, entries before 12:00:00 are removed and
		/// an entry at exactly 12:00:00 stays.
		/// </summary>
		internal void removeOldTimePoints(IList<KeyValuePair<DateTime, float[]>> utilizationData, DateTime now)
		{
			DateTime trueStart = now.Subtract(ItsTimeSpan);
			int i = 0;
			while (i < utilizationData.Count)
			{
				if (utilizationData[i].Key < trueStart)
				{
					utilizationData.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}

		private void DisposeAndUnsubscribeToEvents()
		{
			_eventAggregator.GetEvent<DensityDataProcessor_NewChannelDataAvailableEvent>().Unsubscribe(_token);
		}

		public void Dispose()
		{
			DisposeAndUnsubscribeToEvents();
		}
	}
}
