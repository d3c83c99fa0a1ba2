using System;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using RalnoVan.Core.IO;
using RalnoVan.Utils;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Records a device's sweeps to a .wsr file; the device event only queues sweeps, and a
    /// separate thread writes them.
    /// </summary>
    public class FileHandler : DataHandlerBase, IDisposable
    {
        const int StopEvent = 0;
        const int DataEvent = 1;

        private Thread _handlerThread;

        private ManualResetEvent _stopEvent = new ManualResetEvent(false);
        private ManualResetEvent _dataEvent = new ManualResetEvent(false);
        private WaitHandle[] _waitHandles;

        private Queue<SweepData> _sweepQueue = new Queue<SweepData>();
        private EventHandler<SweepEventArgs> _sweepHandler;

        private DataWriter _writer;
        private IFile _dataFile;

        public override IFile DataFile
        {
            get { return _dataFile; }
        }

        public override bool HasFile
        {
            get { return true; }
        }

        public FileHandler(Device device) 
            : base(device)
        {
            _waitHandles = new WaitHandle[] { _stopEvent, _dataEvent };
            _sweepHandler = new EventHandler<SweepEventArgs>(SweepReadHandler);
        }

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
                // A device that fails to open or get a file is unregistered before the exception
                // is thrown again.
                Singleton<DeviceManager>.Instance.UnregisterDevice(Device);
                throw e;
            }
        }

        public void CreateFile(Device device)
        {
            // The file is named after the device id in the file manager's default folder, so
            // starting again for the same device reuses that name.
            string filePath = GetPath() + device.Id.ToString() + ".wsr";
            Console.WriteLine(filePath);
            
            _dataFile = new RalnoVan.Core.IO.DataFile(filePath, device.Type);
            _writer = new DataWriter(_dataFile.CreateStream(false));
            WriteHeader(device);
        }

        private void WriteHeader(Device device)
        {
            ISweepSettings settings = device.SweepSettings;

            _writer.Header.Version = 3;
            _writer.Header.HardwareVersion = (UInt16)device.Version;
            // Start frequency is written in kHz, e.g. 300000000 Hz becomes 300000.
            _writer.Header.Frequency = (UInt32)Math.Round(settings.StartFrequency / 1000.0f);
            _writer.Header.Resolution = (UInt32)Math.Round(settings.FreqResolution);
            UInt32 samples = settings.NumberOfPoints;
            // Truncated to 16 bits, so point counts above 65535 wrap in the header.
            _writer.Header.Samples = (UInt16)samples;
            // Amplitude values are stored scaled by 1000, e.g. an offset of -134.0 is written as
            // -134000.
            _writer.Header.AmpOffset = (Int32)(device.AmplitudeOffset * 1000);
            _writer.Header.AmpResolution = (UInt32)(device.AmplitudeResolution * 1000);
            _writer.Header.MaxRssi = (UInt16)device.MaxRssi;
            _writer.Header.NotePosition = 0;

            _writer.WriteHeader();
        }

        private string GetPath()
        {
            string path = Singleton<FileManager>.Instance.DefaultPath;
            if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                path += Path.DirectorySeparatorChar;
            }
            return path;
        }

        private void SweepReadHandler(object sender, SweepEventArgs e)
        {
            lock (_sweepQueue)
            {
                _sweepQueue.Enqueue(e.Data);
                _dataEvent.Set();
            }
        }

        public override void Start()
        {
            Initialize();

            // Subscribes only after Initialize has succeeded, so a failed start leaves no handler
            // attached.
            Device.SweepRead += _sweepHandler;
            RegisterFile();
            
            _stopEvent.Reset();
            _handlerThread = new Thread(new ThreadStart(SweepProcessor));
            _handlerThread.IsBackground = true;
            _handlerThread.Priority = ThreadPriority.Highest;
            _handlerThread.Start();
        }

        public override void Stop()
        {
            _stopEvent.Set();

            // The thread gets two seconds to finish its current batch before it is aborted.
            if (_handlerThread != null && !_handlerThread.Join(2000)) // wait for two seconds
            {
				_handlerThread.Abort();
            }

            // Unsubscribe before the writer is disposed; sweeps still queued at this point are
            // never written.
            Device.SweepRead -= _sweepHandler;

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
                int index = WaitHandle.WaitAny(_waitHandles);

                if (index == StopEvent)
                {
                    break;
                }
                else if (index == DataEvent)
                {
                    ProcessSweeps();
                }
                else
                {
                    throw new ApplicationException("Invalid event signaled.");
                }
            }
            Console.WriteLine("FileHandler SweepProcessor() thread terminating");
        }

        private void ProcessSweeps()
        {
            SweepData[] _sweeps = new SweepData[0];

            lock (_sweepQueue)
            {
                if (_sweepQueue.Count > 0)
                {
                    _sweeps = _sweepQueue.ToArray();
                    _sweepQueue.Clear();
                }
                // Reset under the queue lock, so a sweep enqueued after this sets the event again
                // and is not lost.
                _dataEvent.Reset();
            }

            foreach (SweepData sweep in _sweeps)
            {
                // File writes happen outside the lock so the device event is not blocked on I/O.
                _writer.WriteData(sweep);
            }
        }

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
                Singleton<FileManager>.Instance.RemoveFile(_dataFile);
                _dataFile = null;
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Calls Stop, which expects Start to have run, since it joins the handler thread.
        /// </summary>
        public void Dispose()
        {
            Stop();
            if (_writer != null)
            {
                _writer.Dispose();
                _writer = null;
            }
        }

        #endregion
    }
}
