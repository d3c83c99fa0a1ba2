using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using RalnoVan.Core;
using RalnoVan.Utils;
using RalnoVan.Core.IO;
using RalnoVan.WiSpy;

namespace Ralnovan.WiSpy
{
	#region class DataLogger
	/// <summary>
	/// Logs one device's sweeps to a file; sweeps are queued on the event thread and written on a
	/// separate handler thread.
	/// </summary>
	internal partial class DataLogger : DataHandlerBase, IDisposable
	{
		#region Events
		private const int StopEvent = 0;
		private const int DataEvent = 1;
		#endregion

		#region Members
		private Thread _handlerThread;
		private ManualResetEvent _stopEvent = new ManualResetEvent(false);
		private ManualResetEvent _dataEvent = new ManualResetEvent(false);
		private WaitHandle[] _waitHandles;
		private Queue<SweepData> _sweepQueue = new Queue<SweepData>();
		private DataWriter _writer;
		private IFile _dataFile;
		#endregion

		#region Properties
		public override IFile DataFile
		{
			get { return _dataFile; }
		}
		#endregion

		#region Constructor/Destructor
		public DataLogger(Device device) : base(device)
		{
			// Order matters: WaitAny returns the array index, so StopEvent (0) and DataEvent (1)
			// must match these positions. Stop also wins when both are set.
			_waitHandles = new WaitHandle[] { _stopEvent, _dataEvent };
			// A Thread can be started only once, so this logger cannot be restarted after Stop.
			_handlerThread = new Thread(new ThreadStart(SweepProcessor));
		}
		#endregion

		#region Methods
		private void Initialize()
		{
			try
			{
				// The file and header are created before the device is opened, so no sweep can
				// arrive before the header is written.
				CreateFile(Device);
				Device.Open();
			}
			catch(Exception e)
			{
				Console.WriteLine("Unable to initialize device: {0} {1}", e.Message, e.StackTrace);
				// On failure the device is unregistered and the exception is thrown on to the
				// caller.
				Singleton<DeviceManager>.Instance.UnregisterDevice(Device);
				throw e;
			}
		}

		private void CreateFile(Device device)		
		{
			// One file per device, named after the device Id, in the default path.
			string fileName = GetPath() + device.Id.ToString() + ".wsr";
			Console.WriteLine(fileName);
			_dataFile = new DataFile(fileName, device.Type);
			_writer = new DataWriter(_dataFile.CreateStream(false));

			WriteHeader(device);
		}

		private void WriteHeader(Device device)
		{
			ISweepSettings settings = device.SweepSettings;

			_writer.Header.Version = 3;
			_writer.Header.HardwareVersion = (ushort)device.Version;
			// Divides by 1000 before rounding; for example a start of 2400000 gives 2400 in the
			// header.
			_writer.Header.Frequency = (uint)Math.Round(device.SweepSettings.StartFrequency / 1000);
			_writer.Header.Resolution = (uint)Math.Round(device.SweepSettings.FreqResolution);
			uint samples = device.SweepSettings.NumberOfPoints;
			_writer.Header.Samples = (ushort)samples;
			// Offsets and resolutions are stored as integers scaled by 1000; for example -134.5
			// becomes -134500.
			_writer.Header.AmpOffset = (int)(device.AmplitudeOffset * 1000);
			_writer.Header.AmpResolution = (uint)(device.AmplitudeResolution * 1000);
			_writer.Header.MaxRssi = 265;
			_writer.Header.NotePosition = 0;
			
			_writer.WriteHeader();
		}

		private String GetPath()
		{
			string path = Singleton<FileManager>.Instance.DefaultPath;

			// Ensures exactly one separator before the file name.
			if (!path.EndsWith(Path.DirectorySeparatorChar + ""))
			{
				path += Path.DirectorySeparatorChar;
			}
			return path;
		}

		private void SweepReadHandler(object sender, SweepEventArgs e)
		{
			// The event is set inside the lock so that ProcessSweeps cannot reset it between the
			// enqueue and the signal.
			lock(_sweepQueue)
			{
				_sweepQueue.Enqueue(e.Data);
				_dataEvent.Set();
			}
		}

		public override void Start()
		{
			_stopEvent.Reset();
			// Initialize must finish before the thread starts and before the handler is attached,
			// because both use _writer.
			Initialize();
			_handlerThread.Start();
			Device.SweepRead += new EventHandler<SweepEventArgs>(SweepReadHandler);
			RegisterFile();
		}

		public override void Stop()
		{
			// Signalled before the thread is joined; the thread then exits on its next wait.
			_stopEvent.Set();
			Device.SweepRead -= new EventHandler<SweepEventArgs>(SweepReadHandler);

			// Waits up to 2 seconds for pending writes before aborting the thread.
			if ((_handlerThread.ThreadState & ThreadState.Unstarted) == 0 && !_handlerThread.Join(2000))
			{
				_handlerThread.Abort();
			}

			if (_writer != null)
			{
				_writer.Dispose();
				_writer = null;
			}

			UnregisterFile();
		}

		private void SweepProcessor()
		{			
			while (true)
			{
				int signal = WaitHandle.WaitAny(_waitHandles);

				switch(signal)
				{
					case StopEvent:
						return;
					case DataEvent:
						ProcessSweeps();
						break;
					default:
						throw new ApplicationException("Invalid event signaled.");
				}
			}
		}
			
		private void ProcessSweeps()
		{
			// Empty by default, so a wake with nothing queued writes nothing.
			SweepData[] sweeps = new SweepData[0];

			lock(_sweepQueue)
			{
				if (_sweepQueue.Count > 0)
				{
					// Drains the whole queue at once so the file writes happen outside the lock.
					sweeps = _sweepQueue.ToArray();
					_sweepQueue.Clear();
				}
				// Reset inside the lock; a sweep enqueued after this sets the event again and is
				// not lost.
				_dataEvent.Reset();
			}

			foreach(SweepData data in sweeps)
			{
				_writer.WriteData(data);
			}
		}			

		#region File Manager Registration
		private void RegisterFile()
		{
			if (_dataFile != null)
			{
				Singleton<FileManager>.Instance.AddFile(_dataFile);
			}
		}

		private void UnregisterFile()
		{
			if (_dataFile != null)
			{
				Singleton<FileManager>.Instance.FileRemove(_dataFile);
				_dataFile = null;
			}
		}
		#endregion

		#region IDisposable Members
		public void Dispose()
		{
			// Stop already disposes the writer; the check below then finds it null.
			Stop();

			if(_writer != null)
			{
				_writer.Dispose();
				_writer = null;
			}
		}
		#endregion
		#endregion
	}
	#endregion
}
