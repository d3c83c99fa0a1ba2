using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using RalnoVan.WiSpy.Windows;

namespace RalnoVan.Model.Devices
{
    /// <summary>
    /// V3 WiSpy specific data and logic.
    /// </summary>
    public abstract partial class WiSpyV3 : UsbDevice
    {
        /// <summary>
        /// Max time (in ms) to wait for the data thread to close.
        /// </summary>
        protected const int WatchDogTimeout = 1000;

        /// <summary>
        /// Shared across all instances because it is static.
        /// </summary>
        protected static int _instanceNumber;
        protected Thread _dataThread;
        protected readonly ManualResetEvent _closeEvent;   // used to close Device
        protected readonly ManualResetEvent _readEvent;   // used by _dataReadQueue to signal a packet was read from device
        protected readonly ManualResetEvent _readErrorEvent; // used to try and Read again
        protected readonly WaitHandle[] _events;
        protected SweepSettingsV3 _mySweepSettings;
        protected int _sequence;

        protected int _packetPos;
        protected int _readingsPerSweep;
        protected byte[] _sweepBuffer;
        readonly Queue<byte[]> _dataReadQueue;

        /// <summary>
        /// Paramerized constructor.
        /// </summary>
        /// <param name="name">String containing the device name.</param>
        public WiSpyV3(string name)
            : base(name)
        {
            _closeEvent = new ManualResetEvent(false);
            _readErrorEvent = new ManualResetEvent(false);
            _readEvent = new ManualResetEvent(false);
            // WaitHandle.WaitAny returns the index in this array, so the order sets the codes in
            // ReadDataThreadFunc: 0 is close, 1 is read error, 2 is packet ready. If two are
            // signalled, the lowest index wins, so close beats pending data.
            _events = new WaitHandle[] { _closeEvent, _readErrorEvent, _readEvent };
            _dataReadQueue = new Queue<byte[]>();
        }

        /// <summary>
        /// Get/Set the SweepSettingsV3.
        /// </summary>
        public override ISweepSettings MySweepSettings
        {
            get
            {
                return _mySweepSettings;
            }
            set
            {
                // Any settings object that is not SweepSettingsV3, including null, is rejected
                // with an exception.
                var newSweepSettings = value as SweepSettingsV3;
                if (newSweepSettings == null)
                    throw new ApplicationException("This device requires a SweepSettingsV2 instance.");

                _mySweepSettings = newSweepSettings;
            }
        }

        /// <summary>
        /// Starts the process of opening a device for reading.
        /// </summary>
        public override void Open()
        {
            base.Open();
            // The first attempt plus up to five retries 500 ms apart gives at most six attempts
            // over about 2.5 seconds before Open fails.
            var configResult = SetConfiguration(_mySweepSettings);
            // Device won't accept set configuration until about a second after opening it for the first time
            // in a while, try to wait for the device to be ready
            int count = 0;
            while (count++ < 5 && !configResult)
            {
                // last result failed, sleep for a half second and try again
                Thread.Sleep(500);
                configResult = SetConfiguration(_mySweepSettings);
            }
            
            if (!configResult)
                throw new ApplicationException("Error setting device configuration, an error may have occurred during " +
                                               "Open operation.");


            // Cleared before the thread starts, so a close signal left over from an earlier Close
            // does not end the new thread at once.
            _closeEvent.Reset();

            // Background, so it never keeps the process alive. Highest priority keeps packet
            // draining ahead of the device.
            _dataThread = new Thread(ReadDataThreadFunc)
            {
                IsBackground = true,
                Priority = ThreadPriority.Highest
            };

            _dataThread.Start();

            Hid.HIDP_CAPS hidcaps = GetDeviceCapabilities(Handle);

        }

        /// <summary>
        /// Signals for the device to begin shut down.
        /// </summary>
        public override void Close()
        {
            // The thread must stop before base.Close runs, so no read is still using the handle
            // when it is closed.
            _closeEvent.Set();
            if (_dataThread != null)
            {
                // Waits at most WatchDogTimeout (1000 ms) before forcing the thread down.
                if (!_dataThread.Join(WatchDogTimeout))
                {
                    // the thread didn't join in an appropriate amount of time, abort it before closing the handle
                    _dataThread.Abort();
                }
                _dataThread = null;
            }
            base.Close();
        }

        /// <summary>
        /// This thread is used to read in all data packets from the device, queue them up for Sweep processing,
        /// and process said sweep data when all the data packets have been read in.
        /// </summary>
        protected void ReadDataThreadFunc()
        {
            // Sweep size is read once when the thread starts. Later settings changes take effect
            // only after reopening.
            _readingsPerSweep = (int)_mySweepSettings.MyReadingsPerSweep;
            _sweepBuffer = new byte[_mySweepSettings.MyReadingsPerSweep];
            _packetPos = 0;

            // must open the handle for asynchronous reads, the only big issue here is that 
            // the internal read buffer MUST be a multiple of 32 bytes for the device to process
            // data packets correctly
            var deviceStream = new FileStream(Handle, FileAccess.Read, 4096, true);


            // 64 is the max length of a HID packet
            var readState = new ReadState(deviceStream, 64);
            _readErrorEvent.Reset();
            // Only this first read is started here. Each completed read starts the next one inside
            // ReadDataCallback.
            IAsyncResult asyncResult = readState.Stream.BeginRead(readState.Buffer, 0, readState.Buffer.Length,
                                                                  ReadDataCallback, readState);

            while (true)
            {
                // wait for something to do, either a new read or close the device
                int result = WaitHandle.WaitAny(_events, WatchDogTimeout, false);
                // Close ends the loop before anything else is processed, and queued packets are
                // dropped.
                if (result == 0)
                {
                    // close event was sent, exit loop
                    break;
                }
                if (result == 1)
                {
                    try
                    {
                        // Pauses 250 ms so a failing device is not hammered with back-to-back
                        // reads.
                        Thread.Sleep(250);
                        // start a new read
                        _readErrorEvent.Reset();
                        asyncResult = readState.Stream.BeginRead(readState.Buffer, 0, readState.Buffer.Length,
                                                                 ReadDataCallback, readState);

                    }
                    catch
                    {
                        // error re-opening device, exit loop, thread will exit
                        break;
                    }
                }
				else if (result == WaitHandle.WaitTimeout)
				{
				    // Runs when no event arrives within 1000 ms. The configuration is resent each
				    // time, so the device gets its settings again.
				    bool setOk = SetConfiguration(_mySweepSettings);
				}
                else
                {
                    // process other events, this could include unpacking the packets into their original form
                    // and issuing an event with meaningful data when we find some
                    ProcessPackets();
                }
            }
            // Disposing the stream makes any read still pending fail, and the callback then takes
            // the ObjectDisposedException path.
            deviceStream.Dispose();
        }

        /// <summary>
        /// Issued when a complete device packet has been read in 64 bytes.
        /// </summary>
        /// <param name="state">Asynchronous result from the BeginRead function.</param>
        protected void ReadDataCallback(IAsyncResult state)
        {
            var readState = (ReadState)state.AsyncState;

            try
            {
                // EndRead must be called before BeginRead runs again, because readState.Buffer is
                // shared between reads.
                readState.BytesRead = readState.Stream.EndRead(state);

                // A zero-byte read queues nothing but still starts the next read.
                if (readState.BytesRead > 0)
                    QueueMessageRead(readState);

                // start another read
                readState.Stream.BeginRead(readState.Buffer, 0, readState.Buffer.Length, ReadDataCallback, readState);
            }
            catch (OperationCanceledException)
            {
                // Cancellation or disposal means the stream is going away, so the data thread is
                // told to exit instead of retrying.
                _closeEvent.Set();
            }
            catch (ObjectDisposedException)
            {
                _closeEvent.Set();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Unhandled ReadData Thread exception:\nMessage: {0}\nTrace: {1}", ex.Message, ex.StackTrace);
                // Any other failure stops the read chain. The data thread sees event 1 and
                // restarts reading.
                _readErrorEvent.Set();
            }
        }

        /// <summary>
        /// Basically copies the packet buffer out, and queues it for processing in the data thread.
        /// </summary>
        /// <param name="packetBuffer">Memory block containing the packet buffer.</param>
        /// <param name="bytesRead">Number of bytes read in.</param>
        protected void QueuePacket(byte[] packetBuffer, int bytesRead)
        {
            // move the packet from the buffer to a new byte array
            // queue the packet for processing
            var packet = new byte[bytesRead];
            // The packet is copied because readState.Buffer is overwritten by the very next read.
            Array.Copy(packetBuffer, packet, bytesRead);

            lock (_dataReadQueue)
            {
                _dataReadQueue.Enqueue(packet);
                // Set inside the lock, so it cannot fall between the dequeue and the Reset in
                // ProcessPackets and be lost.
                _readEvent.Set();
            }
        }

        /// <summary>
        /// Unpacks a new asynchronous message read.
        /// </summary>
        /// <param name="readState">ReadState created when asynchronous read was from the Windows Stream.</param>
        protected void QueueMessageRead(ReadState readState)
        {
            QueuePacket(readState.Buffer, readState.BytesRead);
        }


        /// <summary>
        /// Takes all queued packets and assembles them into sweeps, issuing an event
        /// for each completed sweep.
        /// </summary>
        protected void ProcessPackets()
        {
            // copy the packets out of the _dataReadQueue, 
            // lock this queue as short as possible while being used!
            var packets = new List<byte[]>();
            lock (_dataReadQueue)
            {
                while (_dataReadQueue.Count > 0)
                    packets.Add(_dataReadQueue.Dequeue());

                // Reset under the same lock as the drain, so a packet queued afterwards sets the
                // event again.
                _readEvent.Reset();
            }

            foreach (var packet in packets)
            {
                uint packetIndex = (uint)GetPacketIndex(packet);

                // A packet at or below the current position rewinds the sweep to that index. A
                // packet ahead of it abandons the partial sweep and is skipped.
                if ((int)packetIndex <= _packetPos)
                {
                    //This is bad news. We were expecting _packetPos, but we got packetIndex.
                    _packetPos = (int)packetIndex;
                }
                else
                {
                    // packet is ahead of the current sweep position, restart the sweep
                    _packetPos = 0;
                    continue;
                }

                // The first 3 bytes are header, and the copy is clamped to what the sweep still
                // needs. Example: 256 readings, position 244, 64-byte packet gives 12 instead of
                // 61.
                uint dataLen = (uint)_readingsPerSweep - (uint)_packetPos;
                if (dataLen > packet.Length - 3)
                    dataLen = (uint)packet.Length - 3;

                // copy packet data for processing
                Array.Copy(packet, 3, _sweepBuffer, _packetPos, dataLen);

                _packetPos += (int)dataLen;

                // sweep was finished, increment to next one and signal it has new data
                if (_packetPos >= _mySweepSettings.MyReadingsPerSweep)
                {
                    // SweepData receives this buffer, and a new one is allocated below rather than
                    // reused.
                    InvokeSweepReadEvent(new SweepData(_sweepBuffer));

                    // reset sweep to prepare next one, zero out buffer
                    _packetPos = 0;
                    _sweepBuffer = new byte[_mySweepSettings.MyReadingsPerSweep];
                }

            }
        }

        /// <summary>
        /// Helper function, retrieby the packet index from the packet payload.
        /// </summary>
        /// <param name="buffer">Packet payload.</param>
        /// <returns>Index of the packet within the collection of sweep data.</returns>
        protected int GetPacketIndex(byte[] buffer)
        {
            // Little-endian 16-bit index from bytes 1 and 2. Example: 0x10, 0x02 gives 0x0210 =
            // 528.
            return buffer[1] | buffer[2] << 8;
        }

        /// <summary>
        /// Creates a SetConfig command report filled with the given payload.
        /// </summary>
        /// <param name="payload">Bytes to insert into the command.</param>
        /// <returns>Command with sequence number and payload ready to be sent to device.</returns>
        protected Byte[] SetConfigCommand(byte[] payload)
        {
            var buffer = new byte[32];

            //assemble the header
            byte header = (byte)((payload.Length & 0x1F) | ((_sequence & 0x03) << 5));
            // The sequence cycles 0 to 3. The header packs the payload length into the low 5 bits
            // and the sequence into bits 5 and 6. Example: length 10 at sequence 2 gives 10 | 64 =
            // 74.
            _sequence = (_sequence + 1) % 4;

            //copy all the stuff in...
            buffer[0] = (byte)ReportId.Command;
            buffer[1] = (byte)CommandId.SetConfig;
            buffer[2] = header;
            // The payload must fit after the 3 header bytes, so it can be at most 29 bytes.
            Array.Copy(payload, 0, buffer, 3, payload.Length);

            return buffer;
        }

        /// <summary>
        /// Updates the configuration of the device.
        /// </summary>
        /// <param name="sweepSettings">Config to send to device.</param>
        /// <returns>If the config was sent properly.</returns>
        protected bool SetConfiguration(SweepSettingsV3 sweepSettings)
        {
            bool result = false;
            //sand parameters to the device
            byte[] buf = SetConfigCommand(sweepSettings.ToBytes);
            // Only a full 32-byte report is sent. Otherwise false is returned without touching the
            // device.
            if (buf != null && buf.Length == 32)
                result = SetFeature(ref buf);

            return result;
        }

        /// <summary>
        /// Executes a command that takes no additional parameters.
        /// </summary>
        /// <param name="command">Command ID to process.</param>
        /// <returns>If the command was sent successfully.</returns>
        public bool SendSingleCommand(CommandId command)
        {
            //write prelod report
            var buf = new byte[32];

            //assemble the header
            byte header = (byte)((_sequence & 0x03) << 5);
            // The length field stays 0 because this command carries no payload.
            _sequence = (_sequence + 1) % 4;

            //copy all the stuff in...
            buf[0] = (byte)ReportId.Command;
            buf[1] = (byte)command;
            buf[2] = header;

            return SetFeature(ref buf);
        }

        /// <summary>
        /// Set the calibration points of the device.
        /// </summary>
        /// <param name="calPoints">Calibration points (4-position array where [100-103] array are Amplitude, [200-203] are power?)</param>
        /// <returns>If function executed without error.</returns>
        public bool SetCalibration(uint[,] calPoints)
        {
            //write prelod report
            var buf = new byte[32];

            int bufIndex = 0;
            //assemble the header
            byte header = (byte)((4 + ((calPoints.Length / 2) - 4) * 4 & 0x1f) | ((_sequence & 0x03) << 5));
            _sequence = (_sequence + 1) % 4;

            //format the report
            buf[bufIndex++] = (byte)ReportId.Command;
            buf[bufIndex++] = (byte)CommandId.SetCal;
            buf[bufIndex++] = header;
            // For the 2-row array, Length / 2 is the column count. The first 4 columns send one
            // byte each, and every later column sends 4 bytes. Example: 8 columns gives a count
            // byte of 4 and a header length of 4 + 4 * 4 = 20.
            int reportPackets = calPoints.Length / 2;
            buf[bufIndex++] = (byte)(reportPackets - 4);

            for (int i = 0; i < 4; i++)
            {
                buf[bufIndex++] = (byte)calPoints[1, i];
            }

            // 4 header bytes plus 4 plus 4 per extra column must stay within 32 bytes, which
            // allows at most 10 columns.
            for (int i = 4; i < reportPackets; i++)
            {
                buf[bufIndex++] = (byte)calPoints[1, i];
                buf[bufIndex++] = (byte)(calPoints[0, i] & 0xFF);
                buf[bufIndex++] = (byte)(calPoints[0, i] >> 8 & 0xFF);
                buf[bufIndex++] = (byte)(calPoints[0, i] >> 16 & 0xFF);
            }

            return SetFeature(ref buf);
        }

        /// <summary>
        /// Change the transceiver frequency of the device.
        /// </summary>
        /// <param name="freq">New transceiver frequency.</param>
        /// <returns>If function executed without error.</returns>
        public bool SetTransceiverFreq(uint freq)
        {
            //write prelod report
            var buf = new byte[32];

            int bufIndex = 0;
            //assemble the header
            byte header = (byte)((4 & 0x1f) | ((_sequence & 0x03) << 5));
            _sequence = (_sequence + 1) % 4;

            //format the report
            buf[bufIndex++] = (byte)ReportId.Command;
            buf[bufIndex++] = (byte)CommandId.XcvrFreq;
            buf[bufIndex++] = header;
            // The frequency is written little-endian across 4 bytes, matching the length of 4 in
            // the header.
            buf[bufIndex++] = (byte)(freq & 0xFF);
            buf[bufIndex++] = (byte)(freq >> 8 & 0xFF);
            buf[bufIndex++] = (byte)(freq >> 16 & 0xFF);
            buf[bufIndex] = (byte)(freq >> 24 & 0xFF);

            return SetFeature(ref buf);
        }

        /// <summary>
        /// Encapsulates a read state within a file stream opened for asynchronous operation.
        /// </summary>
        protected sealed class ReadState
        {
            private readonly FileStream _stream;
            private readonly byte[] _buffer;
            private int _bytesRead;

            /// <summary>
            /// Parameterized constructor.
            /// </summary>
            /// <param name="stream">Stream opened for asynchronous reads.</param>
            /// <param name="bufferSize">Size of the internal read buffer.</param>
            public ReadState(FileStream stream, int bufferSize)
            {
                _stream = stream;
                // One buffer is reused for every read on this stream.
                _buffer = new byte[bufferSize];
                _bytesRead = 0;
            }

            /// <summary>
            /// Attached stream to perfrom asynchronous reads with.
            /// </summary>
            public FileStream Stream
            {
                get
                {
                    return _stream;
                }
            }

            /// <summary>
            /// Buffer to read a single HID packet into.
            /// </summary>
            public byte[] Buffer
            {
                get
                {
                    return _buffer;
                }
            }

            /// <summary>
            /// Number of bytes read into the internal read buffer.
            /// </summary>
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
        }

        //WISPY SDK PALYLOAD DEFINITIONS

        /// <summary>
        /// Different Configuration Commands for the WiSpy DBx.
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
        };

        /// <summary>
        ///  Report for HID controls.
        /// </summary>
        protected enum ReportId : byte
        {
            Command = 0x53
        };
    }
}
