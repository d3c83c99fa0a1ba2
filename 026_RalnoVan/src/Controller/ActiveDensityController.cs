/*
 * Connects the density view of the active session to aggregator events and runs a background
 * worker thread that recomputes spectrum data for each channel. New density data goes through base
 * processing first, then a rate-limited check decides whether to wake the worker by pulsing a
 * shared lock object. The worker waits on that lock, calculates data for every channel in the
 * channel table controller and marks the table outdated. Display-mode and data-available events
 * share a flag so that switching to Selected mode redraws only once data arrives. Dispose stops
 * the worker and removes the view and event hooks.
 */
using RalnoVan.Diagnostics;
using RalnoVan.Enum;
using RalnoVan.Event;
using RalnoVan.Filters;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Services;
using RalnoVan.Interface;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.Resources.Properties;
using RalnoVan.Services;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.View;
using Ninject;
using System;
using System.Collections.Specialized;
using System.Threading;
using System.Windows.Forms;

namespace RalnoVan.Controller
{
	public class ActiveDensityController : AbstractDensityController
	{
		private SubscriptionToken ItsNewDataToken;

		private SubscriptionToken ItsDataAvailableToken;

		private ChannelSpectrumDataCalculator ItsChannelSpectrumDataCalculator;

		/// <summary>
		/// Set when the display mode becomes Selected, and cleared by the next
		/// WifiDataAvailableEvent after it redraws the view.
		/// </summary>
		private bool ItsSelectedTabNeedsRefresh;

		private IAppSettingsAccessor ItsAppSettings;

		private TimeSpan ItsChannelSpectrumDataCalculationRateLimit;

		/// <summary>
		/// Earliest time the next calculation may start; DateTime.MinValue lets the first check
		/// pass the rate limit.
		/// </summary>
		protected DateTime _minTimeBeforeNextCrunch;

		/// <summary>
		/// Channel table state from the previous check, used to detect the moment the table becomes
		/// enabled.
		/// </summary>
		protected bool _lastDetectedTabState;

		protected ICurrentDateTimeProvider _currentDateTimeProvider;

		private Thread ItsChannelSpectrumDataBuilderThread;

		/// <summary>
		/// The worker thread waits on this object, and CrunchChannelSpectrumDataIfNecessary pulses
		/// it.
		/// </summary>
		private object ItsChannelSpectrumDataBuilderLock;

		/// <summary>
		/// Lets only one caller at a time pulse the worker; concurrent callers skip instead of
		/// blocking.
		/// </summary>
		private readonly object ItsChannelSpectrumDataBuilderMonitor = new object();

		private OutlineController _ItsOutlineController;

		private ChannelTableController _ItsWiSpyChannelsTableController;

		protected OutlineController ItsOutlineController
		{
			get
			{
				return _ItsOutlineController;
			}
			set
			{
				_ItsOutlineController = value;
			}
		}

		[Inject]
		public ChannelTableController ItsWiSpyChannelsTableController
		{
			get
			{
				return _ItsWiSpyChannelsTableController;
			}
			set
			{
				_ItsWiSpyChannelsTableController = value;
			}
		}

		public ActiveDensityController(IEventAggregator ea, IApplicationProperties ap, OutlineController oc, IVisualizationComponentsStore vcs, IAppSettingsAccessor sa)
			: base(ea, ap, vcs)
		{
			ItsOutlineController = oc;
			// Must be assigned before the thread setup, which reads the rate-limit setting through
			// it.
			ItsAppSettings = sa;
			CreateChannelSpectrumDataBuilderThread();
			CreateEventHooks();
		}

		public void Dispose()
		{
			if (ItsChannelSpectrumDataBuilderThread.IsAlive)
			{
				// Interrupting wakes the worker out of Monitor.Wait with
				// ThreadInterruptedException, which ends its loop; it is aborted if it has not
				// finished within 500 ms.
				ItsChannelSpectrumDataBuilderThread.Interrupt();
				if (!ItsChannelSpectrumDataBuilderThread.Join(500))
				{
					ItsChannelSpectrumDataBuilderThread.Abort();
				}
			}
			UnlinkDensityViewEvents();
			base.Dispose();
		}

		private void CreateChannelSpectrumDataBuilderThread()
		{
			ItsChannelSpectrumDataBuilderLock = new object();
			ItsChannelSpectrumDataBuilderThread = new Thread(ChannelSpectrumDataCalcThreadController);
			ItsChannelSpectrumDataBuilderThread.Start();
			// The setting is read as a whole number of milliseconds.
			ItsChannelSpectrumDataCalculationRateLimit = TimeSpan.FromMilliseconds(ItsAppSettings.ReadDefaultSetting<int>("ChannelSpectrumDataCalculationRateLimit"));
			_currentDateTimeProvider = new CurrentDateTimeProvider();
			_minTimeBeforeNextCrunch = DateTime.MinValue;
		}

		private void CreateEventHooks()
		{
			// The same handler name has three overloads, and each subscription picks one by its
			// payload type.
			_eventAggregator.GetEvent<ApCheckedEvent>().Subscribe(ItsWiSpyChannelsTableController_channelCheckedChanged);
			_eventAggregator.GetEvent<WifiDisplayModeChangedEvent>().Subscribe(ItsWiSpyChannelsTableController_channelCheckedChanged);
			// The tokens are kept so that UnlinkDensityViewEvents can unsubscribe these two
			// events.
			ItsDataAvailableToken = _eventAggregator.GetEvent<WifiDataAvailableEvent>().Subscribe(ItsWiSpyChannelsTableController_channelCheckedChanged, true);
			ItsNewDataToken = _eventAggregator.GetEvent<NewDensityDataEvent>().Subscribe(HandleNewDensityData, true);
			_eventAggregator.GetEvent<FiltersUpdatedEvent>().Subscribe(OnFiltersUpdated);
		}

		protected override void HookDensityViewEvents()
		{
			base.HookDensityViewEvents();
			ItsDensityView.MouseUp += ItsDensityView_MouseUp;
		}

		protected override SweepDeviceSessionInfo GetSessionInfoFromDataModel()
		{
			// Throws InvalidCastException if the active session is not a SweepDeviceSessionInfo.
			return (SweepDeviceSessionInfo)ItsDataModel.ItsActiveSession;
		}

		private void UnlinkDensityViewEvents()
		{
			ItsDensityView.MouseUp -= ItsDensityView_MouseUp;
			_eventAggregator.GetEvent<NewDensityDataEvent>().Unsubscribe(ItsNewDataToken);
			_eventAggregator.GetEvent<WifiDataAvailableEvent>().Unsubscribe(ItsDataAvailableToken);
		}

		private void OnFiltersUpdated(EventArgs a)
		{
			switch (_dataModelType)
			{
			case DataModelType.RTSA:
				// Only for the RTSA model type, the wifi table data is replaced with an empty list
				// under the view's lock.
				lock (ItsDensityView.ItsWifiTableDataLock)
				{
					ItsDensityView.ItsWifiTableData = new System.Collections.Generic.List<WifiTableRow>();
				}
				break;
			}
		}

		private void CrunchChannelSpectrumDataIfNecessary()
		{
			if (!ShouldCrunchChannelSpectrumData())
			{
				return;
			}
			if (!Monitor.TryEnter(ItsChannelSpectrumDataBuilderMonitor))
			{
				return;
			}
			try
			{
				lock (ItsChannelSpectrumDataBuilderLock)
				{
					// The worker holds this lock while it calculates, so this waits for a running
					// calculation to end before pulsing.
					Monitor.PulseAll(ItsChannelSpectrumDataBuilderLock);
				}
			}
			catch (ObjectDisposedException)
			{
			}
			finally
			{
				Monitor.Exit(ItsChannelSpectrumDataBuilderMonitor);
			}
		}

		protected bool ShouldCrunchChannelSpectrumData()
		{
			DateTime currentDateTime = _currentDateTimeProvider.GetCurrentDateTime();
			// Example with a 500 ms limit: a calculation at t=0 sets the next allowed time to 500
			// ms. A call at 300 ms returns false, and a call at 600 ms returns true and moves the
			// next allowed time to 1100 ms.
			bool rateLimitElapsed = _minTimeBeforeNextCrunch < currentDateTime;
			bool channelTableIsEnabled = ChannelTableIsEnabled();
			bool tabJustEnabled = !_lastDetectedTabState && channelTableIsEnabled;
			// Updated on every call, so disabling the table and re-enabling it triggers an
			// immediate calculation despite the rate limit.
			_lastDetectedTabState = channelTableIsEnabled;
			bool result = tabJustEnabled || (channelTableIsEnabled && rateLimitElapsed);
			if (result)
			{
				_minTimeBeforeNextCrunch = currentDateTime.Add(ItsChannelSpectrumDataCalculationRateLimit);
			}
			return result;
		}

		protected bool ChannelTableIsEnabled()
		{
			StringCollection stringCollection = ItsAppSettings.ReadDefaultSetting<StringCollection>("WiSpy_ChannelDitherTabStates");
			if (stringCollection == null)
			{
				stringCollection = new StringCollection();
			}
			string channelTableDisplayName = RalnoVan.Resources.Properties.Resources.ChannelTableDisplayName;
			// The setting lists tab display names; the table counts as enabled when its name is
			// absent, including when the setting is null.
			return !stringCollection.Contains(channelTableDisplayName);
		}

		private void ChannelSpectrumDataCalcThreadController()
		{
			try
			{
				while (true)
				{
					object lockObject = ItsChannelSpectrumDataBuilderLock;
					bool lockTaken = default(bool);
					try
					{
						Monitor.Enter(lockObject, ref lockTaken);
						// Wait releases the lock until a pulse arrives and then reacquires it, so
						// the calculation runs while the lock is held.
						Monitor.Wait(ItsChannelSpectrumDataBuilderLock);
						CalculateChannelSpectrumData();
					}
					finally
					{
						if (lockTaken)
						{
							Monitor.Exit(lockObject);
						}
					}
				}
			}
			catch (ThreadInterruptedException)
			{
			}
			catch (ThreadAbortException)
			{
			}
			catch (ObjectDisposedException)
			{
			}
		}

		/// <summary>
		/// Calculates the spectrum data of each channel in the channel table for the active session.
		/// </summary>
		protected virtual void CalculateChannelSpectrumData()
		{
			// Skips the calculation if the active session has changed from the one this controller
			// displays.
			if (ItsDataModel.ItsActiveSession.Equals(ItsSweepDeviceSessionInfo))
			{
				ItsChannelSpectrumDataCalculator = new ChannelSpectrumDataCalculator(ItsSweepDeviceSessionInfo, ItsDensityTraceDefinition, ItsDensityMapDefinition);
				int dataCount = DataWindowProvider.ItsDataWindow.GetDataCount(ItsSweepDeviceSessionInfo);
				foreach (ChanChannel itsChannel in ItsWiSpyChannelsTableController.ItsChannels)
				{
					ItsChannelSpectrumDataCalculator.CalculateSpectrumDataForChannel(itsChannel, dataCount);
				}
				// Tells the table controller that its rows need refreshing from the new results.
				ItsWiSpyChannelsTableController.ItsTableDataOutdated = true;
			}
		}

		private void HandleNewDensityData(NewDensityDataEventArgs a)
		{
			// Base processing of the new data runs first, and the worker may then be woken.
			NormalizedDensityDataProcessor_NewDensityDataEvent(a);
			CrunchChannelSpectrumDataIfNecessary();
		}

		private void ItsWiSpyChannelsTableController_channelCheckedChanged(ApCheckedEventArgs a)
		{
			InvalidateDensityView();
		}

		private void ItsWiSpyChannelsTableController_channelCheckedChanged(CollectionDisplayModeEnum a)
		{
			// In Selected mode the redraw is deferred until the next WifiDataAvailableEvent.
			if (a == CollectionDisplayModeEnum.Selected)
			{
				ItsSelectedTabNeedsRefresh = true;
			}
			else
			{
				InvalidateDensityView();
			}
		}

		private void ItsWiSpyChannelsTableController_channelCheckedChanged(WifiTableRowListEventArgs a)
		{
			if (ItsSelectedTabNeedsRefresh)
			{
				InvalidateDensityView();
				ItsSelectedTabNeedsRefresh = false;
			}
		}

		protected virtual void InvalidateDensityView()
		{
			ItsDensityView.Invalidate();
		}

		private void ItsDensityView_MouseUp(object sender, MouseEventArgs e)
		{
			// The interferer tool strip is enabled only when the outline controller reports enough
			// data, before the view handles the click location.
			ItsDensityView.SetInterfererIdentifierToolStripEnableFlag(ItsOutlineController.ItsHasEnoughDataFlag);
			ItsDensityView.HandleMouseUp(e.Location);
		}
	}
}
