/*
 * Writes sweeps from one device to a log database under a configuration id, and mirrors them into
 * the shared IncomingSweepCollection. Start opens the device, writes a settings row, registers a
 * display model and label, subscribes SweepReadHandler and launches a worker thread. On each
 * device event the handler appends the sweep to the shared per-config list, forwards it when the
 * device is active, and queues it. The worker waits on the stop and data events and drains the
 * queue into batched INSERT statements. Stop signals the worker, waits for it, then unsubscribes
 * and closes the device; Dispose also drops the label and the connection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RalnoVan.Model;
using System.Threading;
using log4net;
using RalnoVan.Diagnostics;
using System.Globalization;
using RalnoVan.WiSpy.WiSpy;

namespace RalnoVan.WiSpy
{
	public sealed class WiSpyDatabaseHandler : IDisposable
	{
		/// <summary>
		/// Indices into _myWaitHandles as returned by WaitAny; they must match the array order set
		/// in the constructor.
		/// </summary>
		private const int DataEvent = 1;
		private const int StopEvent = 0;
		
		private readonly ManualResetEvent _dataEvent = new ManualResetEvent(false);
		private bool _isActiveDevice;
		private DateTime _lastSweep = DateTime.MinValue;
		private bool _myLogWiSpyData = true;
		private int _myConfigId = 0;
		private DatabaseConnection _myDatabaseConnection = null;
		private RalnoVan.Model.Device _myDevice = null;
		private Thread _myHandlerThread = null;
		private static ILog _log = null;
		private readonly object _mySweepQueueLock = new object();
		private readonly object _shutdownLock = new object();

		private readonly WaitHandle[] _myWaitHandles;
		private readonly Queue<SweepData> _sweepQueue;

		private bool _shutdownPending;

		private readonly EventHandler<RalnoVan.Model.DataEventArgs<SweepData>> _sweepHandler;
		private readonly ManualResetEvent _stopEvent = new ManualResetEvent(false);

		public WiSpyDatabaseHandler(RalnoVan.Model.Device device, int configId, string logDatabase)
		{
			// Registers the config id with the shared collection (start time and sweep storage)
			// before any sweep can arrive, since SweepReadHandler indexes SettingsToSweepsDict by
			// this id.
			MyConfigId = configId;
			MyDevice = device;

			MyDatabaseConnection = new DatabaseConnection(logDatabase);

			IncomingSweepCollection.Instance.SettingsToStartTimesDict.Add(MyConfigId, DateTime.Now);

			IncomingSweepCollection.Instance.AddSweepStorageForConfigId(MyConfigId);

			// Stop comes first: WaitAny reports the lowest signaled index, so a stop request wins
			// over pending data.
			_myWaitHandles = new WaitHandle[] { _stopEvent, _dataEvent };

			_sweepQueue = new Queue<SweepData>();
			_sweepHandler = SweepReadHandler;
		}

		public bool IsActiveDevice
		{
			get { return _isActiveDevice; }
			set
			{
				// Only a false-to-true change activates the config id in the shared collection;
				// clearing the flag does not deactivate it here.
				if (value == _isActiveDevice) return;

				_isActiveDevice = value;

				if (_isActiveDevice)
				{
					IncomingSweepCollection.Instance.ActivateConfigId(MyConfigId);
				}
			}
		}

		private int MyConfigId
		{
			get { return _myConfigId; }
			set
			{
				_myConfigId = value;
			}
		}

		private DatabaseConnection MyDatabaseConnection
		{
			get { return _myDatabaseConnection; }
			set { _myDatabaseConnection = value; }
		}

		public RalnoVan.Model.Device MyDevice
		{
			get
			{
				return _myDevice;
			}
			private set
			{
				_myDevice = value;
			}
		}

		private Thread MyHandlerThread
		{
			get { return _myHandlerThread; }
			set { _myHandlerThread = value; }
		}

		private static ILog MyLogger
		{
			get
			{
				// Configures log4net from the application's XML config the first time any instance
				// logs.
				if (_log == null)
				{
					log4net.Config.XmlConfigurator.Configure();
					_log = LogManager.GetLogger("DataFileHandler");
				}
				return _log;
			}
		}

		public bool MyLogWiSpyData
		{
			get { return _myLogWiSpyData; }
			set
			{
				_myLogWiSpyData = value;
			}
		}

		/// <summary>
		/// Lock-guarded flag that the worker checks between sweeps, so a batch is abandoned once
		/// Stop begins.
		/// </summary>
		private bool ShutdownPending
		{
			set
			{
				lock (_shutdownLock)
				{
					_shutdownPending = value;
				}
			}
			get
			{
				bool val;
				lock (_shutdownLock)
				{
					val = _shutdownPending;
				}
				return val;
			}
		}

		public void Dispose()
		{
			MyLogger.Info("DataFileHandler::Dispose() called");

			// Stop runs first so the worker and device are finished before the label entry and the
			// connection go away.
			Stop();

			bool removed = IncomingSweepCollection.Instance.SettingsToStringsDict.Remove(MyConfigId);
			
			MyDatabaseConnection.Dispose();
		}

		public static string ByteArrayToString(byte[] ba)
		{
			// BitConverter yields dash-separated hex pairs, e.g. {0x0A, 0xFF} gives "0A-FF", which
			// becomes "0AFF".
			string hex = BitConverter.ToString(ba);
			return hex.Replace("-", "");
		}

		private static string EscapeSqlText(object value)
		{
			// Null becomes an empty string; single quotes are doubled, so it's is written as it''s
			// inside a quoted literal.
			if (value == null)
				return string.Empty;
			return value.ToString().Replace("'", "''");
		}

		public bool Start()
		{
			try
			{
				// Any failure opening the device, writing the header or parsing the hardware
				// version lands in the catch, which closes the device and returns false without
				// starting the worker.
				MyDevice.Open();
				WriteHeader();
				if (IsActiveDevice)
				{
					IncomingSweepCollection.Instance.ActivateConfigId(MyConfigId);
				}
			}
			catch (Exception e)
			{
				MyLogger.Fatal("Unable to initialize device", e);
				MyDevice.Close();
				return false;
			}

			// The handler is attached only after the header row and device model exist, so sweeps
			// are handled only once their settings are registered.
			MyDevice.SweepReadEvent += _sweepHandler;

			// Clearing the stop event and flag lets a handler restarted after Stop run again;
			// otherwise the new worker would exit at once.
			bool reset = _stopEvent.Reset();
			ShutdownPending = false;
			if (MyHandlerThread != null)
				MyLogger.Warn("Second thread created");
			MyHandlerThread = new Thread(SweepProcessorThreadFunc);
			_lastSweep = DateTime.Now;
			MyHandlerThread.Start();



			return true;
		}

		public void Stop()
		{
			// Signal stop before joining so the worker's WaitAny returns; the join waits at most
			// one second before the thread is aborted.
			_stopEvent.Set();
			ShutdownPending = true;
			if (MyHandlerThread != null)
			{
				if (!MyHandlerThread.Join(1000))
				{
					MyLogger.Info("MyHandlerThread failed to close normally");
					MyHandlerThread.Abort();
				}
			}

			if (MyDevice != null)
			{
				// Detach from the device before closing it so no further sweeps are queued.
				MyDevice.SweepReadEvent -= _sweepHandler;
				MyDevice.Close();
			}
		}

		private void ProcessSweeps()
		{
			var sweepQueue = new SweepData[0];
			// Snapshot and clear the queue under the same lock the handler uses for Enqueue and
			// Set; resetting the data event inside it means a sweep added after the snapshot sets
			// the event again and is not missed.
			lock (_mySweepQueueLock)
			{
				if (_sweepQueue.Count > 0)
				{
					sweepQueue = _sweepQueue.ToArray();
					_sweepQueue.Clear();
				}
				_dataEvent.Reset();
			}
			if (ShutdownPending)
				return;
			var sb = new StringBuilder();
			foreach (SweepData sd in sweepQueue)
			{
				if (ShutdownPending)
					return;

				String sweepString = ByteArrayToString(sd.ToArray());
				// One INSERT per sweep, all concatenated into a single command: config id, epoch
				// seconds, milliseconds and the sweep bytes as a hex string.
				sb.Append("INSERT INTO 'sweep' ('settings_id', 'seconds_since_epoch', 'milliseconds', 'sweep_data')");
				sb.Append("VALUES (");
                sb.Append(MyConfigId);
                sb.Append(", ");
                sb.Append(sd.MySecond);
                sb.Append(", ");
                sb.Append(sd.MyMillisecond);
                sb.Append(", '");
                sb.Append(sweepString);
                sb.Append("');");
			}

			// When logging is off the queue is still drained, so those sweeps are discarded rather
			// than kept.
			if (MyLogWiSpyData)
			{
				int rows = MyDatabaseConnection.RunSqlCommand(sb);
			}

		}

		private void SweepProcessorThreadFunc()
		{
			// Registers with ThreadRegistry for the thread's lifetime; the matching RemoveThread
			// runs once the stop event ends the loop.
			ThreadRegistry.Instance.AddThread();
			bool running = true;
			while (running)
			{
				int i = WaitHandle.WaitAny(_myWaitHandles);

				switch (i)
				{
					case StopEvent:
						running = false;
						break;

					case DataEvent:
						ProcessSweeps();
						break;

					default:
						throw new ApplicationException("Invalid event signaled.");
				}
			}
			ThreadRegistry.Instance.RemoveThread();
			MyLogger.Info("FileHandler SweepProcessor() thread terminating");
		}

		private void SweepReadHandler(object sender, RalnoVan.Model.DataEventArgs<SweepData> e)
		{
			// Each sweep is appended to the shared per-config list; while active the shared sweep
			// lock is held, and the sweep is also passed on as a one-element list through the
			// collection's proxy event.
			if (_isActiveDevice)
			{
				lock (IncomingSweepCollection.MySweepDataLock)
				{
					IncomingSweepCollection.Instance.SettingsToSweepsDict[MyConfigId].Add(e.Data);
				}
			}
			else
			{
				IncomingSweepCollection.Instance.SettingsToSweepsDict[MyConfigId].Add(e.Data);
			}


			if (_isActiveDevice)
			{
				List<SweepData> l = new List<SweepData>();
				l.Add(e.Data);
				IncomingSweepCollection.Instance.CallInvokeIncomingDataEventByProxy(l);
			}

			// Enqueue and Set share a lock with the snapshot and Reset in ProcessSweeps, so the
			// worker is woken for every queued sweep.
			lock (_mySweepQueueLock)
			{
				_sweepQueue.Enqueue(e.Data);

				_dataEvent.Set();
			}
		}

		private void WriteHeader()
		{
			var commandString = new StringBuilder();
			commandString.Append("INSERT INTO settings ('id', 'device', 'start_time', 'starting_frequency', 'frequency_resolution',");
			commandString.Append("'readings_per_sweep', 'amplitude_offset', 'amplitude_resolution', 'rssi_max')");
			commandString.Append(" VALUES (");
            commandString.Append(MyConfigId);
            commandString.Append(", '");
            commandString.Append(EscapeSqlText(MyDevice.MyHardwareVersion));
            commandString.Append("', '");
            // start_time is whole seconds since the Unix epoch, measured from local DateTime.Now.
            commandString.Append((int)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds);
            commandString.Append("', ");
            // Start frequency is stored in kHz, rounded: 2,400,000,000 Hz becomes 2400000;
            // invariant culture keeps a period as the decimal separator.
            commandString.Append(Math.Round((MyDevice.MySweepSettings.MyStartFrequencyHz / 1000.0f)).ToString(CultureInfo.InvariantCulture));
            commandString.Append(", ");
            commandString.Append(Math.Round((double)(MyDevice.MySweepSettings.MyStepSizeHz)).ToString(CultureInfo.InvariantCulture));
            commandString.Append(", ");
            commandString.Append(MyDevice.MySweepSettings.MyReadingsPerSweep);
            commandString.Append(", ");
            commandString.Append(MyDevice.MyAmplitudeOffsetDbm.ToString(CultureInfo.InvariantCulture));
            commandString.Append(", ");
            commandString.Append(MyDevice.MyAmplitudeResolutionDbm.ToString(CultureInfo.InvariantCulture));
            commandString.Append(", ");
            commandString.Append(MyDevice.MyMaxRssi);
            commandString.Append(")");

			MyDatabaseConnection.RunSqlCommand(commandString);
			// The model mirrors the settings row for display, with RSSI capped at 256; Enum.Parse
			// maps the device's hardware version by name and throws if that name has no match.
			DeviceModel model = new DeviceModel { MyHardwareVersion = (RalnoVan.WiSpy.Enums.HardwareVersion)System.Enum.Parse(typeof(RalnoVan.WiSpy.Enums.HardwareVersion), MyDevice.MyHardwareVersion.ToString()),
				MyStartingFrequencyKhz = (float) Math.Round(MyDevice.MySweepSettings.MyStartFrequencyHz/1000.0),
				MyFrequencyResolutionHz = (float) Math.Round((double) MyDevice.MySweepSettings.MyStepSizeHz),
				MyReadingsPerSweep = (int)MyDevice.MySweepSettings.MyReadingsPerSweep,
				MyAmplitudeOffsetDbm = MyDevice.MyAmplitudeOffsetDbm,
				MyAmplitudeResolutionDbm = MyDevice.MyAmplitudeResolutionDbm,
                MyRssiMax = Math.Min(MyDevice.MyMaxRssi, 256)
			};
			model.InitializeLookupTables();
			IncomingSweepCollection.Instance.SettingsToDeviceModelsDict[MyConfigId] = model;

			// Label range in MHz: start 2,400,000,000 Hz, step 333,000 Hz and 256 readings give
			// 2400 + 85.248, truncated to 2485, so the label reads "name @ 2400 - 2485MHz".
			int configStart = (int)Math.Round((MyDevice.MySweepSettings.MyStartFrequencyHz / 1000000.0f));
			int configEnd = (int)(configStart + (MyDevice.MySweepSettings.MyStepSizeHz * MyDevice.MySweepSettings.MyReadingsPerSweep) / 1000000.0f);
			String name = MyDevice.MyName + " @ " + configStart + " - " + configEnd + "MHz";
			IncomingSweepCollection.Instance.SettingsToStringsDict[MyConfigId] = name;
		}
	}
}
