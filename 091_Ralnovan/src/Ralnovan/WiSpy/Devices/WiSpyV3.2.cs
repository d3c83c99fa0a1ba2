using System;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using    RalnoVan.Core.IO;
using RalnoVan.WiSpy.Windows;
using static RalnoVan.WiSpy.Windows.Hid;
using RalnoVan.WiSpy.Windows;
using RalnoVan.Utils;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy.Devices
{
    /// <summary>
    /// This class provides a device abstraction layer for the WiSpy V3
    /// family of devices.
    /// </summary>
    public class WiSpyV3 : RalnoVan.WiSpy.UsbDevice
    {
        #region ENUM

        /// <summary>
        /// Command byte placed at index 1 of every command report.
        /// </summary>
        public enum CommandId : byte
        {
            SetConfig = 0x10,
            GetConfig = 0x11,
            XcvrFreq = 0x15,
            ReadReg = 0x20,
            WriteReg = 0x30,
            ReadPll = 0x40,
            BootMode = 0x42,
            StopPll = 0x45,
            WritePll = 0x50,
            ClearCal = 0x60,
            SetCal = 0x67,
            GetCal = 0x68,
            StopSweep = 0x85,
            StartSweep = 0x89
        }

        private enum ReportId : byte
        {
            Data = 0x4A,
            Command = 0x53
        }

        #endregion

        #region PRIVATE MEMBERS

        class ReadState
        {
            private FileStream _stream;
            private byte[] _buffer;
            private int _bytesRead;

            public FileStream Stream
            {
                get { return _stream; }
            }

            public byte[] Buffer
            {
                get { return _buffer; }
            }

            public int BytesRead
            {
                get { return _bytesRead; }
                set { _bytesRead = value; }
            }

            public ReadState(FileStream stream, int bufferSize)
            {
                _stream = stream;
                _buffer = new byte[bufferSize];
                _bytesRead = 0;
            }
        }

        /// <summary>
        /// Time in milliseconds to wait for data before the configuration is resent.
        /// </summary>
        private const int watchDogTimeout = 500;
        /// <summary>
        /// The device instance - used for naming devices,
        /// [1], [2], etc
        /// </summary>
        private static int _instanceNumber = 0;

        /// <summary>
        /// Main data processing thread.
        /// </summary>
        private Thread _dataThread;
        /// <summary>
        /// Close event that is set when the application is closing.
        /// </summary>
        private ManualResetEvent _closeEvent;
        /// <summary>
        /// Read event that is set when there is a read message to process.
        /// </summary>
        private ManualResetEvent _readEvent;
        /// <summary>
        /// Read error event that is set when there is a problem
        /// trying to read from the device.
        /// </summary>
        private ManualResetEvent _readErrorEvent;
        /// <summary>
        /// Array of events that are waited on when data is being read.
        /// </summary>
        private WaitHandle[] _events;
        /// <summary>
        /// Sweep settings used by the device.
        /// </summary>
        private SweepSettings _sweepSettings;
        /// <summary>
        /// Device capabilties.
        /// </summary>
        IDeviceCapabilities _capabilities;
        /// <summary>
        /// HID capabilities.
        /// </summary>
        private HIDP_CAPS _hidCapabilities;
        /// <summary>
        /// Command sequence number.
        /// </summary>
        private int _sequence;
        /// <summary>
        /// Queue for storing incoming received data.
        /// </summary>
        private Queue<byte[]> _dataReadQueue;
        /// <summary>
        /// Position for the data in the sweep packet.
        /// </summary>
        private int _packetPos;
        /// <summary>
        /// Number of points in the sweep.
        /// </summary>
        private int _numberOfPoints;
        /// <summary>
        /// Sweep buffer to accumulate data in for a sweep.
        /// </summary>
        private byte[] _sweepBuffer;

        #endregion

        /// <summary>
        /// Constructs a new instance of a WiSpyV3
        /// </summary>
        /// <param name="name"></param>
        public WiSpyV3(string name, HardwareVersion version)
            : base(name)
        {
            switch (version)
            {
                case HardwareVersion.WiSpy433x:
                    _capabilities = new Capabilities433x();
                    break;
                case HardwareVersion.WiSpy900x:
                    _capabilities = new Capabilities900x();
                    break;
                case HardwareVersion.WiSpy24i:
                    _capabilities = new Capabilities24i();
                    break;
                case HardwareVersion.WiSpyDBx:
                    _capabilities = new CapabilitiesDbx();
                    break;
            }

            // The counter is static and never decreases, so names keep rising over the life of the
            // process.
            Description = string.Format("{0} [{1}]", Capabilities.Name, ++_instanceNumber);

            _closeEvent = new ManualResetEvent(false);
            _readErrorEvent = new ManualResetEvent(false);
            _readEvent = new ManualResetEvent(false);

            // Construct wait array
            _events = new WaitHandle[] { _closeEvent, _readErrorEvent, _readEvent };

            _dataReadQueue = new Queue<byte[]>();
        }

        #region PROPERTIES

        /// <summary>
        /// Gets the capabilities of the device
        /// </summary>
        public override IDeviceCapabilities Capabilities
        {
            get            
            {
                return _capabilities;
            }
        }

        /// <summary>
        /// Gets the file type
        /// </summary>
        public override FileType Type
        {
            get { return FileType.ChannelStream; }
        }

        /// <summary>
        /// Gets the harware version for this device. 
        /// </summary>
        public override HardwareVersion Version
        {
            get 
            {
                return Capabilities.Version;
            }
        }

        /// <summary>
        /// Gets the sweep settings for this device.
        /// </summary>
        public override ISweepSettings SweepSettings
        {
            get
            {
                return _sweepSettings;
            }
            set
            {
                SweepSettings setting = value as SweepSettings;
                if (setting == null)
                {
                    throw new ApplicationException("Invalid settings type for device.");
                }

                _sweepSettings = setting;
                
            }
        }

        /// <summary>
        /// Gets the amplitude offset for this device.
        /// </summary>
        public override float AmplitudeOffset
        {
            get
            {
                return Capabilities.AmplitudeOffset;
            }
        }

        /// <summary>
        /// Gets the amplitude resolution for this device.
        /// </summary>
        public override float AmplitudeResolution
        {
            get
            {
                return Capabilities.AmplitudeResolution;
            }
        }

        public override int MaxRssi
        {
            get
            {
                // Readings fit in one byte, giving 256 possible values.
                return 256;
            }
        }

        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Opens the Wi-Spy for communication and configures the
        /// sweep setttings for the range and resolution we are using.
        /// </summary>
        public override void Open()
        {
            base.Open();

            int tryCount = 0;
            // Tries up to six times in all, about 250 ms apart, before giving up.
            bool result = SetConfiguration(_sweepSettings);

            while (tryCount++ < 5 && result == false)
            {
                Thread.Sleep(250);
                result = SetConfiguration(_sweepSettings);
            }

            if (result)
            {
                _closeEvent.Reset();
                _dataThread = new Thread(new ThreadStart(this.ReadData));

                // High priority & background threads
                _dataThread.IsBackground = true;
                _dataThread.Priority = ThreadPriority.Highest;

                _dataThread.Start();
            }
            else
            {
                // The read thread is not started when configuration fails.
                throw new ApplicationException("Unable to initialize device.");
            }

            // Get device capabilities
            _hidCapabilities = GetDeviceCapabilities(Handle);
        }

        /// <summary>
        /// Closes any open resources associated with the device.
        /// </summary>
        public override void Close()
        {
            // Signal close before joining so the read loop leaves WaitAny.
            _closeEvent.Set();
            if (_dataThread != null)
            {
                // Waits up to two seconds, then aborts the thread.
                if (!_dataThread.Join(2000))
                {
                    _dataThread.Abort();
                }
                _dataThread = null;
            }

            base.Close();
        }
        #endregion

        #region READ DATA ROUTINES

        /// <summary>
        /// This routine continually reads data until the app has closed.
        /// </summary>
        private void ReadData()
        {
            // Point count is read once at thread start; changed settings take effect only after
            // reopening.
            _numberOfPoints = (int)(_sweepSettings.NumberOfPoints);
            _sweepBuffer = new byte[_numberOfPoints];
            _packetPos = 0;

            // Opened for asynchronous I/O so reads can use BeginRead callbacks.
            FileStream fileStream = new FileStream(Handle, FileAccess.ReadWrite, 1024, true);
            ReadState state = new ReadState(fileStream, 64);

            // Reset the error event            
            _readErrorEvent.Reset();

            // Use constant 64 byte USB read rate.
            state.Stream.BeginRead(state.Buffer, 0, state.Buffer.Length, new AsyncCallback(ReadDataCallback), state);

            // Keep looping until the device has closed
            while (true)
            {
                // Wait for a single event - this will stop us from being stuck on a read.
                int result = WaitHandle.WaitAny(_events, watchDogTimeout, false);

                // Index 0 is the close event.
                if (result == 0)
                {
                    // Killed by the app - OK to quit
                    return;
                }
                else if (result == 1)
                {
                    // Error reading messages so start a new read
                    try
                    {
                        // Brief pause before retrying the read after an error.
                        Thread.Sleep(250);

                        _readErrorEvent.Reset();
                        state.Stream.BeginRead(state.Buffer, 0, state.Buffer.Length, new AsyncCallback(ReadDataCallback), state);
                    }
                    catch
                    {
                        // Tried our best - Close the full thread
                        break;
                    }
                }
                else if (result == WaitHandle.WaitTimeout)
                {
                    SetConfiguration(_sweepSettings);
                }
                else
                {
                    ProcessPackets();
                }
            }
        }

        /// <summary>
        /// Callback method when read is completed
        /// </summary>
        /// <param name="state"></param>
        private void ReadDataCallback(IAsyncResult state)
        {
            ReadState readState = (ReadState)state.AsyncState;
            try
            {
                // Each completed read starts the next one, so exactly one read is outstanding at a
                // time.
                readState.BytesRead = readState.Stream.EndRead(state);
                if (readState.BytesRead > 0)
                {
                    QueueMessageRead(readState);
                }
                readState.Stream.BeginRead(readState.Buffer, 0, readState.Buffer.Length, new AsyncCallback(ReadDataCallback), readState);
            }
            catch (Exception e)
            {
                Console.WriteLine("Error: {0} {1}", e.Message, e.StackTrace);
                // Stops the read chain; the main loop restarts it after a delay.
                _readErrorEvent.Set();
            }
        }

        private void QueuePacket(byte[] packetBuffer, int bytesRead)
        {
            // The shared read buffer is reused by the next read, so each packet is copied before
            // queuing.
            byte[] buffer = new byte[bytesRead];
            Array.Copy(packetBuffer, buffer, bytesRead);

            // We need to queue the entire multi-packet into the queue
            lock (_dataReadQueue)
            {
                _dataReadQueue.Enqueue(buffer);

                // Signal that we have data to process in our main thread
                _readEvent.Set();
            }
        }

        /// <summary>
        /// Queues the messages for processing by our main thread.
        /// </summary>
        /// <param name="readState"></param>
        private void QueueMessageRead(ReadState readState)
        {
            QueuePacket(readState.Buffer, readState.BytesRead);
        }

        /// <summary>
        /// Processes packets for this thread.
        /// </summary>
        /// Here is the outline of packet processing:
        /// 1) obtain the lock on the queue
        /// 2) copy the packets from the queue to a list
        /// 3) clear the read event
        /// 4) walk over the packets in the list
        /// ProcessPackets
        /// 1) get the packet index
        /// 2) if the packet in order
        ///         copy packets into buffer and call read complete when full
        ///         increment packet position
        ///     else
        ///         reset packetIndex
        ///         
        /// CompleteSweep
        /// 1) create the sweep data from the buffer
        /// 2) raise the sweep read event
        /// 3) allocate a new data buffer        
        private void ProcessPackets()
        {           
            List<byte[]> packetList = new List<byte[]>();
            int index;
            int copyLength;

            // Get the data from the queue            
            lock (_dataReadQueue)
            {
                // Drain under the lock, then process outside it so the read callback is not held
                // up.
                while (_dataReadQueue.Count > 0)
                {
                    packetList.Add(_dataReadQueue.Dequeue());
                }

                // All the messages are now in the list, so clear the reset event.
                _readEvent.Reset();
            }

            // Bytes 1 and 2 carry the little-endian sweep offset; the data starts at byte 3.
            foreach (byte[] packet in packetList)
            {
                // Get the index of the packet
                index = GetPacketIndex(packet);

                // Check if this packet is in order
                if (index == _packetPos)
                {
                    // Calc the length to copy
                    copyLength = _numberOfPoints - _packetPos;

                    // copyLength must be smaller amount than remainder of data packet!
                    // Overflow check
                    if (copyLength > (packet.Length - 3))
                    {
                        copyLength = packet.Length - 3;
                    }

                    // Copy the read data into the data buffer
                    Array.Copy(packet, 3, _sweepBuffer, _packetPos, copyLength);

                    // Bump the packet position
                    _packetPos += copyLength;

                    // Check for completion
                    if (_packetPos >= _numberOfPoints)
                    {
                        // The full buffer is handed over and a new one made, so the receiver may
                        // keep it.
                        OnSweepRead(new SweepData(_sweepBuffer));

                        // Reset for a new packet
                        _packetPos = 0;

                        // Allocate a new buffer
                        _sweepBuffer = new byte[_numberOfPoints];
                    }
                }
                else
                {
                    // Packet out of order - reset Index in case we are in the middle of a packet
                    _packetPos = 0;
                }
            }
        }

        /// <summary>
        /// Gets the packet index for an incoming packet.  This is used
        /// to order the packets correctly.
        /// </summary>
        /// <param name="buffer">Data packet from the device.</param>
        /// <returns>The packet index.</returns>
        private int GetPacketIndex(byte[] buffer)
        {
            // Little-endian: bytes 0x3D, 0x00 give offset 61.
            return buffer[1] | (buffer[2] << 8);
        }
        #endregion
        #region WriteData Routines

        /// <summary>
        /// Constructs a generic command packet for the Wi-Spy.
        /// </summary>
        /// <param name="payload">Data to send in the OUT packet.</param>
        /// <returns></returns>
        private byte[] SetConfigCommand(byte[] payload)
        {
            // Command reports are a fixed 32 bytes.
            byte[] buffer = new byte[32];

            // Add sequence bits to the payload
            byte seq = (byte)(((payload.Length) & 0x1f) | ((_sequence & 0x03) << 5));

            // Bump and wrap the sequence number
            _sequence = (_sequence + 1) % 4;

            // Construct the actuall packet - include report ID
            buffer[0] = (byte)ReportId.Command;
            buffer[1] = (byte)CommandId.SetConfig;
            buffer[2] = seq;

            // Copy bytes into buffer
            Array.Copy(payload, 0, buffer, 3, payload.Length);

            return buffer;
        }

        /// <summary>
        /// Sets the Wi-Spy device configuration.  See the SweepSettings
        /// class for the definition of the configuration commands.
        /// </summary>
        /// <param name="sweepSettings">User settings relavent for this Wi-Spy device</param>
        /// <returns>True if the command is set; False otherwise.</returns>
        private bool SetConfiguration(SweepSettings sweepSettings)
        {
            bool result = false;

            // Allocate the buffer and send
            byte[] buffer = SetConfigCommand(sweepSettings.Bytes);

            // SetConfigCommand always yields 32 bytes, so only SetFeature decides the result.
            if (buffer != null && buffer.Length == 32)
            {
                result = SetFeature(ref buffer);
            }

            return result;
        }

        /// <summary>
        /// Send a single command (Start or Stop).
        /// </summary>
        /// <param name="command">Command Id</param>
        /// <returns>True if the command was successful; False otherwise.</returns>
        public bool SendSingleCommand(CommandId command)
        {
            byte[] buffer = new byte[32];

            // Add sequence bits to the payload
            byte seq = (byte)((_sequence & 0x03) << 5);

            // Bump and wrap the sequence number
            _sequence = (_sequence + 1) % 4;

            // Construct the actuall packet - include report ID
            buffer[0] = (byte)ReportId.Command;
            buffer[1] = (byte)command;
            buffer[2] = seq;

            return SetFeature(ref buffer);
        }
        /// <summary>
        /// Gets the serial number stored on the the WiSpyV3. 
        /// This is intended to be used with the dBx and 900x models.
        /// </summary>
        /// <returns>The serial number of the device</returns>
        public string GetSerialNumberString()
        {
            byte[] buffer = new byte[64];
            char[] serialNum = new char[32];
            string serialNumString = string.Empty;

            GetSerialNumber(ref buffer);

            // Reads every second byte, ending at the first zero; no zero in the even bytes gives
            // an empty string.
            for (int i = 0; i < buffer.Length; i += 2)
            {
                if (buffer[i] == 0)
                {
                    serialNumString = new string(serialNum, 0, i/2);
                    break;
                }
                serialNum[i/2] = (char)buffer[i];
            }
            return serialNumString;
        }

        /// <summary>
        /// Sets the transceiver calibration points with list of amps
        /// </summary>
        /// <param name="calPoints">Calibration points to set on WiSpy.</param>
        /// <returns>True if the command is set; False otherwise.</returns>
        public bool SetCalibration(uint [,] calPoints)
        {
            byte[] buffer = new byte[32];
            int index = 0;

            // Add sequence bits to the payload
            byte seq = (byte)((4 + ((calPoints.Length/2)-4) * 4 & 0x1f) | ((_sequence & 0x03) << 5));

            // Bump and wrap the sequence number
            _sequence = (_sequence + 1) % 4;

            // Construct the actuall packet - include report ID
            buffer[index++] = (byte)ReportId.Command;
            buffer[index++] = (byte)CommandId.SetCal;//Set Calibration Command
            buffer[index++] = seq;
            // calPoints is two rows: row 0 holds values of up to 24 bits, row 1 one byte each.
            int count = (calPoints.Length / 2);
            // Holds the number of points beyond the first four.
            buffer[index++] = (byte)(count-4);

            int z;
            for (z = 0; z < 4; z++)
                buffer[index++] = (byte)(calPoints[1,z]);
            // Each extra point takes 4 bytes, so the 32-byte report limits how many fit.
            for (z = 4; z < count; z++)
            {
                buffer[index++] = (byte)(calPoints[1, z]);
                buffer[index++] = (byte)(calPoints[0, z] & 0x000000ff);
                buffer[index++] = (byte)((calPoints[0, z] >> 8) & 0x000000ff);
                buffer[index++] = (byte)((calPoints[0, z] >> 16) & 0x000000ff);
            }

            return SetFeature(ref buffer);

        }
        /// <summary>
        /// Sets the transceiver frequency.
        /// </summary>
        /// <param name="freq">Frequency to set on WiSpy.</param>
        /// <returns>True if the command is set; False otherwise.</returns>
        public bool SetTransceiverFreq(uint freq)
        {
            byte[] buffer = new byte[32];
            int index = 0;

            // Add sequence bits to the payload
            byte seq = (byte)((4 & 0x1f) | ((_sequence & 0x03) << 5));

            // Bump and wrap the sequence number
            _sequence = (_sequence + 1) % 4;

            // Construct the actuall packet - include report ID
            buffer[index++] = (byte)ReportId.Command;
            buffer[index++] = (byte)CommandId.XcvrFreq;//Set Transceiver Frequency Command
            buffer[index++] = seq;


            buffer[index++] = (byte)(freq & 0x000000ff);
            buffer[index++] = (byte)((freq >> 8) & 0x000000ff);
            buffer[index++] = (byte)((freq >> 16) & 0x000000ff);
            buffer[index++] = (byte)((freq >> 24) & 0x000000ff);

            return SetFeature(ref buffer);

        }
        #endregion
    }
}
