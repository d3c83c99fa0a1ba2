/*
 * Drives one USB spectrum-analyzer device: it sends configuration and command feature reports,
 * then reassembles streamed sweep data into complete sweeps. Open sends the current SweepSettings,
 * retrying on failure, and starts a high-priority background thread. That thread keeps an
 * asynchronous read chain going, and the read callback copies each report into a locked queue and
 * signals an event. The thread waits on close, read-error and data events: it restarts the read
 * after an error, resends the configuration when nothing arrives for 500 ms, and otherwise
 * stitches queued packets into a buffer that is raised through OnSweepRead when full. Every
 * command builder shares one 2-bit rolling sequence counter.
 */
using Ralnovan.Core.IO;
using Ralnovan.WiSpy.Windows.Hid;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Ralnovan.WiSpy.Devices {
	public class WiSpyV3 : UsbDevice
	{
        private enum ReportId : byte
        {
            /// <summary>
            /// Command fills byte 0 of every 32-byte feature report built in this class.
            /// </summary>
            Data = 0x4A,
            Command = 0x53
        }

        /// <summary>
        /// Each value goes into byte 1 of a command report; SendSingleCommand sends any of them
        /// with an empty payload.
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
            WritePll =  0x50,
            ClearCal = 0x60,
            SetCal = 0x67,
            GetCal = 0x68,
            StopSweep = 0x85,
            StartSweep = 0x89
        }

        /// <summary>
        /// Milliseconds ReadData waits for any event before resending the configuration to the
        /// device.
        /// </summary>
        private const int watchDogTimeout = 500;

		/// <summary>
		/// Shared by all instances and incremented in each constructor, so Description carries a
		/// per-process ordinal; for example, the second instance constructed shows [2].
		/// </summary>
		private static int _instanceNumber;

		private Thread _dataThread;

		private ManualResetEvent _closeEvent;
		private ManualResetEvent _readEvent;
        private ManualResetEvent _readErrorEvent;
		/// <summary>
		/// The order matters: WaitAny returns the lowest signalled index, so close (0) wins over
		/// read error (1), which wins over pending data (2).
		/// </summary>
		private WaitHandle[] _events;

		private SweepSettings _sweepSettings;
        private IDeviceCapabilities _capabilities;
        private HIDP_CAPS _hidCapabilities;
		/// <summary>
		/// Filled by the read callback on an I/O thread and drained by ProcessPackets on the data
		/// thread; every access locks the queue object itself.
		/// </summary>
		private Queue<byte[]> _dataReadQueue;
		private int _numberOfPoints;
		/// <summary>
		/// Holds the sweep being assembled; its length is the point count taken when the data
		/// thread starts.
		/// </summary>
		private byte[] _sweepBuffer;

		public override IDeviceCapabilities Capabilities
		{
			get { return _capabilities; }
		}

		public override Ralnovan.Core.IO.FileType Type
		{
			get { return Ralnovan.Core.IO.FileType.Device; }
		}

		public override HardwareVersion Version
		{
			get { return Capabilities.Version; }
		}

		public override ISweepSettings SweepSettings
		{
			get { return _sweepSettings; }
			set 
			{
                // Only the concrete SweepSettings type is accepted, because SetConfiguration sends
                // its Bytes payload; any other ISweepSettings throws.
                SweepSettings ss  = value as  SweepSettings;
                if (null == ss)
                {
                    throw new ApplicationException("Invalid settings type for device.");
                }   
				_sweepSettings = ss; 
			}
		}

		public override float AmplitudeOffset
		{
            get { return _capabilities.AmplitudeOffset; }
		}

        public override float AmplitudeResolution
        {
            get { return _capabilities.AmplitudeResolution; }
        }

		public override int MaxRssi
		{
			// 256 is one more than the largest value a single sweep byte can hold.
			get { return 255 + 1; }
		}

        /// <summary>
        /// _sequence cycles 0–3 and goes into bits 5–6 of byte 2 of each command; _packetPos is the
        /// next point offset ProcessPackets expects.
        /// </summary>
        int _sequence = 0;
        int _packetPos = 0;

        public WiSpyV3(string name, HardwareVersion version)
			: base(name)
		{
            // Only these four versions set _capabilities, and the Description line below reads
            // Capabilities.Name, so the version must be one of them.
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

            Description = string.Format("{0} [{1}]", Capabilities.Name, ++_instanceNumber);

			// All events start unsignalled; Open resets _closeEvent again so that a device
			// reopened after Close does not stop its new thread at once.
			_closeEvent = new ManualResetEvent(false);
            _readErrorEvent = new ManualResetEvent(false);
			_readEvent = new ManualResetEvent(false);
            _events = new WaitHandle[] { _closeEvent, _readErrorEvent, _readEvent };

			_dataReadQueue = new Queue<byte[]>();
		}

		public override void Open()
		{
			base.Open();

            // One initial attempt plus up to five retries 250 ms apart: retry++ < 5 is true for
            // retry values 0 through 4, so SetConfiguration is called at most six times.
            // _sweepSettings must already be set, since SetConfiguration reads its Bytes.
            int retry = 0;
            bool success = SetConfiguration(_sweepSettings);
            while (retry++ < 5 && !success)
            {
                Thread.Sleep(250);
                success = SetConfiguration(_sweepSettings);
            }

            if (success)
            {
                // Cleared so that a close signalled by an earlier Close does not end the new
                // thread on its first wait.
                _closeEvent.Reset();
                _dataThread = new Thread(new ThreadStart(ReadData));
                _dataThread.IsBackground = true;
                _dataThread.Priority = ThreadPriority.Highest;
                _dataThread.Start();
            }
            else
            {
                throw new ApplicationException("Unable to initialize device.");
            }
            _hidCapabilities = GetDeviceCapabilities(Handle);
		}

		public override void Close()
		{
			// The signal is set first so the data thread leaves its wait loop; it then has 2
			// seconds to exit before it is aborted, and only after that is the base class closed.
			_closeEvent.Set();
			if (null != _dataThread)
			{
				if (!_dataThread.Join(2000))
				{
					_dataThread.Abort();
				}
				_dataThread = null;
			}
			base.Close();
		}

		private void ReadData()
		{
			// The point count and buffer are fixed when the thread starts, so a later settings
			// change affects packet assembly only after the device is reopened.
			_numberOfPoints = (int)_sweepSettings.NumberOfPoints;
			_sweepBuffer = new byte[_numberOfPoints];
            _packetPos = 0;

            // ownsHandle is false, so neither the SafeFileHandle nor the FileStream closes the
            // device handle. The stream is opened for asynchronous I/O, so each BeginRead
            // completes through the callback.
            SafeFileHandle fh = new SafeFileHandle(new IntPtr(Handle), false);
			FileStream fs = new FileStream(fh, FileAccess.ReadWrite, 1024, true);

			// Each read returns at most 64 bytes. The same ReadState and buffer are reused by
			// every read in the chain.
			ReadState readState = new ReadState(fs, 64);

            _readErrorEvent.Reset();
            // Starts the read chain; ReadDataCallback issues each following read itself, so this
            // loop only starts the chain again after an error.
            IAsyncResult ar = readState.Stream.BeginRead(readState.Buffer, 0, readState.Buffer.Length, new AsyncCallback(ReadDataCallback), readState);
			while (true)
			{
				// Dispatch: 0 ends the thread, 1 restarts the failed read chain after 250 ms, a
				// timeout resends the configuration, and 2 (data) processes the queue.
				int eventId = WaitHandle.WaitAny(_events, watchDogTimeout /* ms */, false);
				if (0 == eventId)
				{
					break;
				}
                else if (1 == eventId)
                {
                    try
                    {
                        Debug.WriteLine("Attempting to re-try read operation");
                        Thread.Sleep(250);
                        _readErrorEvent.Reset();
                        // If this restart throws, the loop breaks, the thread ends, and no more
                        // data is read until the device is opened again.
                        ar = readState.Stream.BeginRead(readState.Buffer, 0, readState.Buffer.Length, new AsyncCallback(ReadDataCallback), readState);
                    }
                    catch
                    {
                        break;
                    }
                }
				else if (WaitHandle.WaitTimeout == eventId)
                {
					// ugly timeout handler
                    SetConfiguration(_sweepSettings);
					Console.WriteLine("Timed Out: {0}", DateTime.Now.Ticks);
				}
				else
				{
					ProcessPackets();
				}
			}
            Debug.WriteLine("Thread terminating");
		}

		private void ReadDataCallback(IAsyncResult state)
		{
			ReadState readState = (ReadState)state.AsyncState;
			try
			{
				// EndRead rethrows any I/O error from the read; that error lands in the catch,
				// which signals _readErrorEvent instead of issuing the next read.
				readState.BytesRead = readState.Stream.EndRead(state);
				if (readState.BytesRead > 0)
				{
					QueueMessageRead(readState);
				}
				else 
				{
					Console.WriteLine("Read 0 Bytes: {0}", DateTime.Now.Ticks);
				}

				// Go back for more
				IAsyncResult ar = readState.Stream.BeginRead(readState.Buffer, 0, readState.Buffer.Length, new AsyncCallback(ReadDataCallback), readState);
			}
			catch (Exception ex)
			{
				Console.WriteLine("Error: {0} {1}", ex.Message, ex.StackTrace);
                _readErrorEvent.Set();
			}
		}

		private void QueuePacket(byte[] packetBuffer, int bytesRead)
		{
			// The copy is needed because the shared read buffer is overwritten by the next read,
			// which is issued as soon as this call returns.
			byte[] data = new byte[bytesRead];
			Array.Copy(packetBuffer, data, bytesRead);

			lock (_dataReadQueue)
			{
				_dataReadQueue.Enqueue(data);
				// The event is set inside the lock, so it cannot interleave with ProcessPackets
				// draining the queue and resetting the event under the same lock; otherwise a
				// packet could sit in the queue with the event cleared.
				_readEvent.Set();
			}
		}

		private class ReadState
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

		private void QueueMessageRead(ReadState readState)
		{
			QueuePacket(readState.Buffer, readState.BytesRead);
		}

		/// <summary>
		/// Packets are taken out under the lock and processed outside it. Bytes 1–2 of each packet
		/// hold a little-endian point offset and the point values start at byte 3; a packet is used
		/// only when its offset equals the number of points gathered so far. For example, with
		/// 64-byte packets and 256 points, offsets 0, 61, 122, 183 and 244 carry 61, 61, 61, 61 and
		/// 12 points, and the last of these completes the sweep.
		/// </summary>
		private void ProcessPackets()
		{
			List<byte[]> packets = new List<byte[]>();
			lock (_dataReadQueue)
			{
				while (_dataReadQueue.Count > 0)
				{
					packets.Add(_dataReadQueue.Dequeue());
				}
				_readEvent.Reset();
			}

			foreach (byte[] packet in packets)
			{
                int packetIndex = GetPacketIndex(packet);
                if (packetIndex == _packetPos)
                {
                    // Copies no more than the points still needed and no more than the packet
                    // carries after its 3-byte header.
                    int length = _numberOfPoints - _packetPos;
                    if (length > (packet.Length - 3))
                    {
                        length = packet.Length - 3;
                    }

                    Array.Copy(packet, 3, _sweepBuffer, _packetPos, length);
                    _packetPos += length;

                    if (_packetPos >= _numberOfPoints)
                    {
                        // A fresh buffer is allocated after the sweep is raised, so the array
                        // passed to SweepData is never written again by this class.
                        OnSweepRead(new SweepData(_sweepBuffer));
                        _packetPos = 0;
                        _sweepBuffer = new byte[_numberOfPoints];
                    }
                }
                else
                {
                    // For an out-of-order packet, the partial sweep is abandoned and this packet
                    // is dropped too, so assembly resumes with the next packet whose offset is 0.
                    Console.WriteLine("Read {0} expected {1}", packetIndex, _packetPos);
                    _packetPos = 0;
                }
			}
		}

        private int GetPacketIndex(byte[] buffer)
        {
            // Example: 0x3D in byte 1 and 0x00 in byte 2 give 61.
            return buffer[1] | (buffer[2] << 8);
        }

        /// <summary>
        /// Header layout: byte 0 is the report id, byte 1 the command, and byte 2 holds the payload
        /// length in bits 0–4 and the sequence in bits 5–6. For example, a 12-byte payload with
        /// sequence 2 gives 12 | 64 = 76. The payload must fit in the 29 bytes after the header or
        /// Array.Copy throws; bytes it leaves unused stay zero.
        /// </summary>
        byte[] SetConfigCommand(byte[] payload)
        {
            byte[] bytes = new byte[32];
            byte model = (byte)((payload.Length & 0x1F) | ((_sequence & 0x03) << 5));
            _sequence = (_sequence + 1) % 4;

            bytes[0] = (byte)ReportId.Command;
            bytes[1] = (byte)CommandId.SetConfig;
            bytes[2] = model;

            Array.Copy(payload, 0, bytes, 3, payload.Length);

            return bytes;
        }

        private bool SetConfiguration(SweepSettings sweepSettings)
        {
            bool success = false;
            // Returns the SetFeature result; Open retries while this result is false.
            byte[] config = SetConfigCommand(sweepSettings.Bytes);
            if (null != config)
            {
                if (config.Length == 32)
                {
                    success = SetFeature(ref config);
                }
            }
            return success;
        }

        public bool SendSingleCommand(CommandId command)
        {
            byte[] bytes = new byte[32];
            // The length bits are zero because this command carries no payload.
            byte model = (byte)((_sequence & 0x03) << 5);
            _sequence = (_sequence + 1) % 4;

            bytes[0] = (byte)ReportId.Command;
            bytes[1] = (byte)command;
            bytes[2] = model;
            
            bool success = SetFeature(ref bytes);
            return success;
        }

		/// <summary>
		/// Reads 64 bytes and keeps the low byte of each 2-byte unit, stopping at the first unit
		/// whose low byte is zero; for example, 'A',0,'B',0,0,0 gives "AB". If no such unit occurs
		/// within the 64 bytes, the loop ends without building a string and the empty string is
		/// returned.
		/// </summary>
		public string GetSerialNumberString()
		{
			byte[] buffer = new byte[64];
			char[] chars = new char[32];
			string serialNumber = string.Empty;
            GetSerialNumber(ref buffer);
			for (int i = 0; i < buffer.Length; i += 2)
			{
				if (buffer[i] == 0)
				{
					serialNumber = new string(chars, 0, i / 2);
					break;
				}
				else
				{
					chars[i / 2] = (char)buffer[i];
				}
			}

			return serialNumber;
		}

        /// <summary>
        /// calPoints has two rows, row 1 holding corrected dBm values and row 0 counts; Length is 2
        /// × columns, so Length &gt;&gt; 1 gives the column count n. The first four columns send
        /// only their dBm byte, and each further column adds its dBm byte plus a 3-byte
        /// little-endian count, dropping bits above 23. n must be from 4 to 10: fewer makes the
        /// first loop index out of range, and n = 10 already fills byte 31 of the report (3 header
        /// + 1 + 4 + 6 × 4 = 32).
        /// </summary>
        public bool SetCalibration(uint[,] calPoints)
        {
            byte[] buffer = new byte[32];

            int i = 0;

            // Length field = 4 + 4 × (n − 4); for n = 6 that gives 12, which is masked to 5 bits
            // and combined with the sequence in bits 5–6.
            byte model = (byte)((4 + ((calPoints.Length >> 1) - 4) * 4) & 0x1F | ((_sequence & 0x03) << 5));
            _sequence = (_sequence + 1) % 4;

            buffer[i++] = (byte)ReportId.Command;
            buffer[i++] = (byte)CommandId.SetCal;
            buffer[i++] = (byte)(model);
            int length = (calPoints.Length >> 1);
            buffer[i++] = (byte)(length - 4); // #extra cal points, after first four (0)

            for (int j = 0; j < 4; j++)
            {
                buffer[i++] = (byte)(calPoints[1, j]); //  Dbm(corrected)
            }

            for (int j = 4; j < length; j++)
            {
                buffer[i++] = (byte)(calPoints[1, j]); //  Dbm(corrected)
                buffer[i++] = (byte)(calPoints[0, j] & 0xFF); // Count[0] LSB
                buffer[i++] = (byte)((calPoints[0, j] >> 8) & 0xFF); // 2nd
                buffer[i++] = (byte)((calPoints[0, j] >> 16) & 0xFF); // 3rd
            }

            bool success = SetFeature(ref buffer);
            return success;

        }

        /// <summary>
        /// Sends freq as four little-endian bytes with a declared payload length of 4; for example,
        /// 0x12345678 goes out as 78 56 34 12.
        /// </summary>
        public bool SetTransceiverFreq(uint freq)
        {
            byte[] buffer = new byte[32];

            int i = 0;

            byte model = (byte)(4 & 0x1F | ((_sequence & 0x03) << 5));
            _sequence = (_sequence + 1) % 4;

            buffer[i++] = (byte)ReportId.Command;
            buffer[i++] = (byte)CommandId.XcvrFreq;
            buffer[i++] = (byte)(model);
            buffer[i++] = (byte)(freq & 0xFF); // LSB
            buffer[i++] = (byte)((freq >> 8) & 0xFF); // 2nd
            buffer[i++] = (byte)((freq >> 16) & 0xFF); // 3rd
            buffer[i++] = (byte)((freq >> 24) & 0xFF); // 4th

            bool success = SetFeature(ref buffer);
            return success;

        }
	}
}
