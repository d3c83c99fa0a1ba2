using System;
using System.Collections.Generic;
using Ralnovan.Core.IO;
using RalnoVan.Utils;
using System.Threading;

namespace Ralnovan.WiSpy
{
	/// <summary>
	/// Data handler that writes sweep data from a device to a file.
	/// </summary>
	/// <seealso cref="Ralnovan.Core.IO.DataFile"/>
	public class FileHandler : DataHandlerBase, IDisposable
	{
		private const int StopEvent = 0;
		private const int DataEvent = 1;

		#region fields
		private Thread _handlerThread;
		private WaitHandle[] _waitHandles;

		private ManualResetEvent _stopEvent = new ManualResetEvent(false);
		private ManualResetEvent _dataEvent = new ManualResetEvent(false);
		private Queue<SweepData> _sweepQueue = new Queue<SweepData>();

		private DataWriter _writer = null;
		private IFile _dataFile = null;
		#endregion

		#region properties
		/// <summary>
		/// Gets the current data file.
		/// </summary>
		public override IFile DataFile
		{
			get { return _dataFile; }
		}

		/// <summary>
		/// Determines if the handler is writing data to a file or not.
		/// </summary>
		public override bool HasFile
		{
			get { return true; }
		}
		#endregion

		#region constructors
		/// <summary>
		/// Makes a new FileHandler
		/// </summary>
		/// <param name="device">the device that the handler is collecting data from</param>
		public FileHandler(Device device)
			: base(device)
		{
			_waitHandles = new WaitHandle[] { _stopEvent, _dataEvent };
			_handlerThread = new Thread(SweepProcessor);
		}
		#endregion

		#region public methods
		private void Initialize()
		{
            try
            {
                CreateFile(Device);

                Device.Open();
            }
            catch (Exception e)
            {
                Console.WriteLine("Unable to initialize device: {0} {1}", e.Message, e.StackTrace);
                DeviceManager.Instance.UnregisterDevice(Device);
                throw e;
            }
		}

		/// <summary>
		/// Makes a DataWriter around a new DataFile for the device and writes the file header.
		/// </summary>
		/// <param name="device">the device to construct a DataWriter around</param>
		public void CreateFile(Device device)
		{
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
			_writer.Header.Frequency = (uint)Math.Round(device.SweepSettings.StartFrequency / 1000);
			_writer.Header.Resolution = (uint)Math.Round(device.SweepSettings.FreqResolution);
			uint numberOfPoints = device.SweepSettings.NumberOfPoints;
			_writer.Header.Samples = (ushort)numberOfPoints;
			_writer.Header.AmpOffset = (int)(device.AmplitudeOffset * 1000);
			_writer.Header.AmpResolution = (uint)(device.AmplitudeResolution * 1000);
			_writer.Header.MaxRssi = (ushort)device.MaxRssi;
			_writer.Header.NotePosition = 0;

			_writer.WriteHeader();
		}

		private string GetPath()
		{
			string path = FileManager.Instance.DefaultPath;
			if (!path.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
			{
				path = path + System.IO.Path.DirectorySeparatorChar;
			}

			return path;
		}

		/// <summary>
		/// Handles SweepRead event from device.
		/// </summary>
		private void SweepReadHandler(object sender, SweepEventArgs e)
		{
			lock (_sweepQueue)
			{
				_sweepQueue.Enqueue(e.Data);
				_dataEvent.Set();
			}
		}

		/// <summary>
		/// Starts the device collecting data, and the file writer writing to the file.
		/// </summary>
		public override void Start()
		{
			_stopEvent.Reset();
			Initialize();
			_handlerThread.Start();
			Device.SweepRead += new EventHandler<SweepEventArgs>(SweepReadHandler);
			RegisterFile();
		}

		/// <summary>
		/// Stops collecting data from the device, and stops writing to the file.
		/// </summary>
		public override void Stop()
		{
			_stopEvent.Set();
			Device.SweepRead -= SweepReadHandler;

			if ((_handlerThread.ThreadState & ThreadState.Unstarted) == 0 && !_handlerThread.Join(2000))
			{
				_handlerThread.Abort();
			}

			// close the open, corresponding file
			if (null != _writer)
			{
				_writer.Dispose();
				_writer = null;
			}
			UnregisterFile();
		}

		/// <summary>
		/// Process sweeps from the queue, and write them to the data file.
		/// </summary>
		private void SweepProcessor()
		{
			while (true)
			{
				int signal = WaitHandle.WaitAny(_waitHandles);

				if (signal == StopEvent)
				{
					return; // exit the thread
				}
				else if (signal == DataEvent)
				{
					ProcessSweeps();
				}
				else
				{
					throw new ApplicationException("Invalid event signaled.");
				}
			}
		}

		/// <summary>
		/// Dequeues each sweep, and writes it to the DataFile
		/// </summary>
		private void ProcessSweeps()
		{
			SweepData[] sweeps = new SweepData[0];
			lock (_sweepQueue)
			{
				if (_sweepQueue.Count > 0)
				{
					sweeps = _sweepQueue.ToArray();
					_sweepQueue.Clear();
				}
				_dataEvent.Reset();
			}

			foreach (SweepData data in sweeps)
			{
				// write sweep data to the file
				_writer.WriteData(data);
			}
		}

		/// <summary>
		/// Registers the current file with the file manager.
		/// </summary>
		private void RegisterFile()
		{
			if (null != _dataFile)
			{
				FileManager.Instance.AddFile(_dataFile);
			}
		}

		/// <summary>
		/// Unregisters the current file from the file manager.
		/// </summary>
		private void UnregisterFile()
		{
			// this file is complete, remove it from the filemanager
			if (null != _dataFile)
			{
				FileManager.Instance.FileRemove(_dataFile);
				_dataFile = null;
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			Stop();
			if (null != _writer)
			{
				_writer.Dispose();
				_writer = null;
			}
		}

		#endregion

		#endregion
	}

}
