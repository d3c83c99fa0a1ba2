namespace Ralnovan.WiSpy.Devices
{
    using RalnoVan.Core.IO;
    using static RalnoVan.WiSpy.Windows.Hid;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading;
    using RalnoVan.WiSpy;

    /// <summary>
    /// Reads sweeps from a first generation USB device by polling HID feature reports on a
    /// background thread and joining their payloads into whole sweeps.
    /// </summary>
    public class WiSpyV1 : UsbDevice
    {
        // Fields
        private IDeviceCapabilities _capabilities;
        private Thread _dataThread;
        private ManualResetEvent _closeEvent;
        private WaitHandle[] _events;
        private HIDP_CAPS _hidCapabilities;
        /// <summary>
        /// This is static, so numbering is shared by all instances: the second device created gets
        /// the label [2].
        /// </summary>
        private static int _instanceNumber;
        private int _numberOfPoints;
        private int _packetPos;
        private Queue<byte[]> _dataReadQueue;
        private SweepSettings _sweepSettings;
        private byte[] _sweepBuffer;
        private const int watchDogTimeout = 500;

        // Methods
        public WiSpyV1(string name) : base(name)
        {
            _capabilities = new CapabilitiesV1();
            _sweepSettings = null;
            _packetPos = 0;
            _instanceNumber++;
            Description = string.Format("{0} [{1}]", Capabilities.Name, _instanceNumber);
            _closeEvent = new ManualResetEvent(false);
            _events = new WaitHandle[] { _closeEvent };
            _dataReadQueue = new Queue<byte[]>();
        }

        public override void Close()
        {
            // Signals the reader to stop, waits up to 2 s, and aborts it only if it has not exited
            // by then.
            _closeEvent.Set();
            if (_dataThread != null)
            {
                if (!_dataThread.Join(2000))
                {
                    _dataThread.Abort();
                }
                _dataThread = null;
            }
            base.Close();
        }

        private int GetPacketIndex(byte[] buffer)
        {
            return buffer[1];
        }

        public override void Open()
        {
            base.Open();
            _closeEvent.Reset();
            _dataThread = new Thread(new ThreadStart(ReadData));
            _dataThread.IsBackground = true;
            _dataThread.Priority = ThreadPriority.Highest;
            _dataThread.Start();
            // The read thread is started before the HID capabilities are read.
            _hidCapabilities = GetDeviceCapabilities(Handle);
        }

        /// <summary>
        /// Each report is 9 bytes: byte 1 is the expected offset into the sweep and bytes 2 to 8
        /// carry up to 7 points. Example: 100 points take 15 reports, and the last one copies 2
        /// bytes.
        /// </summary>
        private void ReadData()
        {
            // Requires SweepSettings to be set before Open. The point count is captured once, so
            // changing settings later does not resize a running reader.
            _numberOfPoints = (int) _sweepSettings.NumberOfPoints;
            _sweepBuffer = new byte[_numberOfPoints];
            _packetPos = 0;
            byte[] buffer = new byte[9];
            while (true)
            {
                GCHandle handle;
                // Waits 10 ms per loop for the close signal; index 0 means Close was called.
                if (WaitHandle.WaitAny(_events, 10, false) == 0)
                {
                    return;
                }
                handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                if (GetFeature(ref buffer))
                {
                    int packetIndex = GetPacketIndex(buffer);
                    // A report whose offset is out of sequence discards the partial sweep, and
                    // assembly restarts at offset 0.
                    if (packetIndex == _packetPos)
                    {
                        int length = _numberOfPoints - _packetPos;
                        if (length > 7)
                        {
                            length = 7;
                        }
                        Array.Copy(buffer, 2, _sweepBuffer, _packetPos, length);
                        _packetPos += length;
                        if (_packetPos >= _numberOfPoints)
                        {
                            OnSweepRead(new SweepData(_sweepBuffer));
                            _packetPos = 0;
                            // A new buffer is made for each sweep, because the finished one was
                            // handed to listeners.
                            _sweepBuffer = new byte[_numberOfPoints];
                        }
                    }
                    else
                    {
                        Console.WriteLine("Read {0} expected {1}", packetIndex, _packetPos);
                        _packetPos = 0;
                    }
                }
                handle.Free();
            }
        }

        // Properties
        public override float AmplitudeOffset
        {
            get
            {
                return -97f;
            }
        }

        public override float AmplitudeResolution
        {
            get
            {
                return 1.5f;
            }
        }

        public override IDeviceCapabilities Capabilities
        {
            get
            {
                return _capabilities;
            }
        }

        public override int MaxRssi
        {
            get
            {
                return 0x20;
            }
        }

        public override ISweepSettings SweepSettings
        {
            get
            {
                return _sweepSettings;
            }
            // Only the first assignment is taken; later ones are silently ignored. A value that is
            // not a SweepSettings throws.
            set
            {
                if (null == _sweepSettings)
                {
                    SweepSettings settings = value as SweepSettings;
                    if (null == settings)
                    {
                        throw new ApplicationException("Invalid settings type for device.");
                    }
                    _sweepSettings = settings;
                }
            }
        }

        public override FileType Type
        {
            get
            {
                return FileType.RawFile;
            }
        }

        public override HardwareVersion Version
        {
            get
            {
                return _capabilities.Version;
            }
        }

        // Nested Types
        private class ReadState
        {
            // Fields
            private byte[] _buffer;
            private int _bytesRead;
            private FileStream _stream;

            // Methods
            public ReadState(FileStream stream, int bufferSize)
            {
                _stream = stream;
                _buffer = new byte[bufferSize];
                _bytesRead = 0;
            }

            // Properties
            public byte[] Buffer
            {
                get
                {
                    return _buffer;
                }
            }

            public int BytesRead
            {
                get
                {
                    return _bytesRead;
                }
                set
                {
                    _bytesRead = value;
                }
            }

            public FileStream Stream
            {
                get
                {
                    return _stream;
                }
            }
        }
    }
}
