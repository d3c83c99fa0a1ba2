using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Globalization;

namespace RalnoVan.Model
{
	/// <summary>
	/// Represents an object responsible for handling files.
	/// </summary>
	public sealed class DataFileHandler : IDisposable
	{
		#region Constants

		/// <summary>
		/// Index into _myWaitHandles; WaitAny returns the position of the signalled handle, so
		/// these must match the array order built in the constructor.
		/// </summary>
		private const int StopEvent = 0;
		private const int DataEvent = 1;

		#endregion

		#region Fields

		private readonly object _shutdownLock = new object();
		/// <summary>
		/// Manual reset: once set by Stop, the processing thread sees it on every later wait until
		/// Start resets it.
		/// </summary>
		private readonly System.Threading.ManualResetEvent _stopEvent = new System.Threading.ManualResetEvent(false);
		/// <summary>
		/// Manual reset so a signal raised while a batch is being written is not lost;
		/// ProcessSweeps resets it under the queue lock.
		/// </summary>
		private readonly System.Threading.ManualResetEvent _dataEvent = new System.Threading.ManualResetEvent(false);
		private bool _isActiveDevice;
		private bool _shutdownPending;
		private readonly System.Collections.Generic.Queue<SweepData> _sweepQueue = new System.Collections.Generic.Queue<SweepData>();
		private readonly System.Threading.WaitHandle[] _myWaitHandles;
		private readonly System.EventHandler<DataEventArgs<SweepData>> _sweepHandler;
		private System.DateTime _lastSweep;

		#endregion

		#region Constructors
		/// <summary>
		/// Initializes an instance of the <see cref="DataFileHandler"/> class.
		/// </summary>
		/// <param name="device">The device.</param>
		/// <param name="configId">The config id.</param>
		public DataFileHandler(Device device, int configId)
		{
			// Each handler owns exactly one config id; the shared collection keys all its entries
			// by that id.
			MyConfigId = configId;
			MyDevice = device;
			MyDatabaseConnection = new DatabaseConnection();
            //Add the start time for database writing
		    IncomingSweepCollection.Instance.SettingsToStartTimesDict.Add(MyConfigId, System.DateTime.Now);
		    IncomingSweepCollection.Instance.SettingsToSweepsDict[MyConfigId] = new List<SweepData>();

			// Stop comes first, so when both handles are signalled WaitAny reports the stop and
			// the thread exits without draining the queue.
			_myWaitHandles = new System.Threading.WaitHandle[] { _stopEvent, _dataEvent };
			_sweepHandler = new EventHandler<DataEventArgs<SweepData>>(SweepReadHandler);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether this instance is active device.
		/// </summary>
		/// <value><c>true</c> if this instance is active device; otherwise, <c>false</c>.</value>
		public bool IsActiveDevice
		{
			get { return _isActiveDevice; }
			set
			{
				// Only a change to true activates; setting false does nothing here, as the manager
				// switches the new active handler on separately.
				if (value != _isActiveDevice)
				{
					_isActiveDevice = value;

					if (_isActiveDevice)
					{
						IncomingSweepCollection.Instance.ActivateConfigId(MyConfigId);
					}
				}
			}
		}

		/// <summary>
		/// Read by the processing thread while Stop sets it from another thread, hence the lock.
		/// </summary>
		private bool ShutdownPending
		{
			get { lock (_shutdownLock) { return _shutdownPending; } }
			set { lock (_shutdownLock) { _shutdownPending = value; } }
		}

		/// <summary>
		/// Gets or sets the data base connection.
		/// </summary>
		/// <value>The data base connection.</value>
		private DatabaseConnection MyDatabaseConnection { get; set; }

		/// <summary>
		/// Gets or sets the handler thread.
		/// </summary>
		/// <value>The handler thread.</value>
		private System.Threading.Thread MyHandlerThread { get; set; }

		/// <summary>
		/// Gets or sets the config id.
		/// </summary>
		/// <value>The config id.</value>
		private int MyConfigId { get; set; }

		/// <summary>
		/// Gets the device.
		/// </summary>
		/// <value>The device.</value>
		public Device MyDevice { get; private set; }
		#endregion

		#region Methods
		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		public void Dispose()
		{
			// Stop must run before the description entry is removed and the connection disposed,
			// so the processing thread is no longer writing through it.
			Console.WriteLine("DataFileHandler disposed");
			Stop();
			IncomingSweepCollection.Instance.SettingsToStringsDict.Remove(MyConfigId);
			MyDatabaseConnection.Dispose();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Writes the header.
		/// </summary>
		private void WriteHeader()
		{
			var sb = new StringBuilder();
			// REPLACE keeps one header row per source id, so restarting with the same id
			// overwrites the old header.
			sb.Append(@"REPLACE INTO HEADER(sourceid, starttime, offset, version, filename, sourcename, attributes) values( ");
			sb.Append(MyConfigId);
            // Fixed values for starttime and offset; the real start time goes into the filename
            // field below.
            sb.Append(", 1, 0, ");
			sb.Append(MyDevice.MyHardwareVersion);
			sb.Append(@", 'The LiveDataView Widget', 'WiSpy LiveDataView', '");

            // Seconds since 1970 measured from local time, not UTC; the int cast truncates.
            var unixTimestampSeconds = (int)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;

            sb.Append(unixTimestampSeconds);
			sb.Append(@"','sensor_data|(flags long, sweeps text)|','");
			// Stored in kHz: a 2,400,000,000 Hz start gives 2400000. Invariant culture keeps the
			// decimal separator a dot inside the SQL text.
			sb.Append(Math.Round((double)(MyDevice.MySweepSettings.MyStartFrequencyHz / 1000f)).ToString(CultureInfo.InvariantCulture));
			sb.Append(@", ");
			sb.Append(Math.Round((double)MyDevice.MySweepSettings.MyStepSizeHz).ToString(CultureInfo.InvariantCulture));
			sb.Append(@", ");
			sb.Append(MyDevice.MySweepSettings.MyReadingsPerSweep);
			sb.Append(@", ");
			sb.Append(MyDevice.MyAmplitudeOffsetDbm.ToString(CultureInfo.InvariantCulture));
			sb.Append(@", ");
			sb.Append(MyDevice.MyAmplitudeResolutionDbm.ToString(CultureInfo.InvariantCulture));
			sb.Append(@", ");
			sb.Append(MyDevice.MyMaxRssi);
			sb.Append(@"')");

			// The returned row count is not checked; a failure here surfaces only if RunSqlCommand
			// throws.
			var rows = MyDatabaseConnection.RunSqlCommand(sb); //add the header to the database

			var deviceModel = new DeviceModel
							  	{
                                    MyHardwareVersion = MyDevice.MyHardwareVersion,
                                    MyStartingFrequencyKhz = (float)Math.Round(MyDevice.MySweepSettings.MyStartFrequencyHz / 1000.0),
			      					MyFrequencyResolutionHz = (float)Math.Round((double)MyDevice.MySweepSettings.MyStepSizeHz),
                                    MyReadingsPerSweep = (int)MyDevice.MySweepSettings.MyReadingsPerSweep,
                                    MyAmplitudeOffsetDbm = MyDevice.MyAmplitudeOffsetDbm,
                                    MyAmplitudeResolutionDbm = MyDevice.MyAmplitudeResolutionDbm,
                                    MyRssiMax = MyDevice.MyMaxRssi
							  	};
			deviceModel.InitializeLookupTables(); 

			// Assignment replaces an entry left by an earlier start; Dispose removes only the
			// description entry, so the device model entry outlives this handler.
			IncomingSweepCollection.Instance.SettingsToDeviceModelsDict[MyConfigId] = deviceModel;

			//build a string based upon our settings
			var startMhz = (int)Math.Round((double)(MyDevice.MySweepSettings.MyStartFrequencyHz / 1000000f));
			// Stop is start plus span: start 2400 MHz, step 333,000 Hz, 256 readings gives 2400 +
			// 85.248, truncated to 2485.
			var stopMhz = (int)(startMhz
										  + MyDevice.MySweepSettings.MyStepSizeHz *
										  (float)MyDevice.MySweepSettings.MyReadingsPerSweep / 1000000f);
			var sweepDescription = MyDevice.MyName + " (" + startMhz + "-" + stopMhz + " MHz)";

			// Dispose removes this entry; a later start for the same id replaces it.
			IncomingSweepCollection.Instance.SettingsToStringsDict[MyConfigId] = sweepDescription;
		}

		/// <summary>
		/// Handles a sweep packet.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The sweep packet.</param>
		private void SweepReadHandler(object sender, DataEventArgs<SweepData> e)
		{
			IncomingSweepCollection.Instance.SettingsToSweepsDict[MyConfigId].Add(e.Data);

			if (_isActiveDevice)
			{
				var listSweepData = new List<SweepData> {e.Data};
				//this is where the sweeps are sent to the list box data view
				IncomingSweepCollection.Instance.InvokeIncomingDataEventByProxy(listSweepData);
			}

			// The event is set inside the lock so it cannot be reset by ProcessSweeps between the
			// enqueue and the signal.
			lock (_sweepQueue)
			{
				_sweepQueue.Enqueue(e.Data);
				_dataEvent.Set(); //signal that new data has to be processed
			}
		}

		/// <summary>
		/// Starts this instance.
		/// </summary>
		public bool Start()
		{
			try
			{
				// Open and header run first; if either throws the device is closed and no handler
				// or thread is attached.
				MyDevice.Open();
				WriteHeader();

				if (IsActiveDevice)
				{
					IncomingSweepCollection.Instance.ActivateConfigId(MyConfigId);
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine("Info [DataFileHandler]: Exception Message: {0} {1}", ex.Message, ex.StackTrace);
				MyDevice.Close();
				return false;
			}

			// Subscribed only after a successful open, so sweeps never arrive for a handler whose
			// header was not written.
			MyDevice.SweepReadEvent += _sweepHandler;
			_stopEvent.Reset();
			ShutdownPending = false;

			var oldSweepThread = MyHandlerThread;
			MyHandlerThread = new Thread(SweepProcessorThreadFunc);

			// The thread is started only after the stop event is reset, otherwise it would exit at
			// once.
			_lastSweep = DateTime.Now;
			MyHandlerThread.Start();

			return true;
		}

		/// <summary>
		/// Stops this instance.
		/// </summary>
		public void Stop()
		{
			// Set before joining so the thread leaves its wait; the flag also aborts a batch
			// already in progress.
			_stopEvent.Set();
			ShutdownPending = true;
			if (MyHandlerThread != null)
			{
				// Gives the thread one second to finish its current batch before aborting it.
				if (!MyHandlerThread.Join(1000))
				{
					MyHandlerThread.Abort();
				}
			}
			if (MyDevice != null)
			{
				// Unsubscribing stops new sweeps reaching the queue; anything still queued is
				// discarded.
				MyDevice.SweepReadEvent -= _sweepHandler;
				MyDevice.Close();
			}
		}

		/// <summary>
		/// The main sweep packet handler function, called by the private thread started from Start()
		/// Writes the queued data to the DB file
		/// </summary>
		private void SweepProcessorThreadFunc()
		{
			//wait on file write / cancel requests.  This is the main data processing loop for writing to the DB file.
			//The loop ends when the stop event has been signalled.
			while (true)
			{
			    // Blocks with no timeout; only the stop or data event wakes the thread.
			    var nWaitResult = WaitHandle.WaitAny(_myWaitHandles);

                switch (nWaitResult)
                {
			        case StopEvent:
			            Console.WriteLine("Spectrum Data Processing Thread Releasing all Resources");
			            return;
			        case DataEvent:
			            ProcessSweeps();
			            break;
			        default:
			            throw new ApplicationException("Sweepthread has gone invalid");
			    }
			}
		}

		/// <summary>
		/// Processes the sweeps.
		/// </summary>
		private void ProcessSweeps()
		{
			// Empty by default, so a wake with nothing queued builds no statements.
			SweepData[] sweepData = { };

			//Get a copy of the queue and clear it in the locked region (so a separate thread can't enqueue more during this processing step)
			lock (_sweepQueue)
			{
				if (_sweepQueue.Count > 0)
				{
					sweepData = _sweepQueue.ToArray();
					_sweepQueue.Clear();
				}

				// Reset inside the lock so a sweep enqueued after the copy re-signals and is
				// handled on the next pass.
				_dataEvent.Reset();
			}

			// Sweeps already taken from the queue are dropped once a stop is pending.
			if (ShutdownPending)
			{
				return; //since we might have a shutdown sweep in the data, make sure we don't process it.
			}

			//Handle the sweeps
            var builder = new StringBuilder();
            foreach (var sweep in sweepData)
            {
                if (ShutdownPending)
                    return;

                // Each sweep is stored as a hex string: bytes 0x0A 0xFF become "0AFF".
                var bytes = ByteArrayToString(sweep.ToArray());

                // All inserts of the batch are appended into one command text, each ended by a
                // semicolon.
                builder.Append(@"INSERT INTO DATA(sourceid, sec, usec, flags, duration, value) values( ");
                builder.Append(MyConfigId);
                builder.Append(@", ");
                builder.Append(sweep.MySecond);
                builder.Append(@", ");
                builder.Append(sweep.MyMillisecond);
                builder.Append(@", 1, 0, '");
                builder.Append(bytes);
                builder.Append(@"');");
            }

			// The setting only gates the write; statements are built and the queue drained either
			// way.
			if (RalnoVan.Properties.Settings.Default.LogWiSpyData)
			{
				//write the data to the database
				MyDatabaseConnection.RunSqlCommand(builder);
			}
		}

		/// <summary>
		/// Converts the specified byte array to a hex string.
		/// </summary>
		/// <param name="ba">The byte array.</param>
		/// <returns></returns>
		public static string ByteArrayToString(byte[] ba)
		{
			var hex = BitConverter.ToString(ba);
			return hex.Replace("-", "");
		}
		#endregion
	}
}
