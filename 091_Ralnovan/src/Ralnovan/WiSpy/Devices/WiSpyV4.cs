/*
 * Talks to a USB spectrum device through 32-byte command reports and rebuilds whole sweeps from
 * the data packets it streams back. Every command builder packs a report ID, a command ID and a
 * byte holding a payload length with a 2-bit rolling sequence. Open sends the sweep configuration,
 * retrying if it fails, then starts a data thread, which in turn starts a packet reader thread.
 * The reader queues each packet under a lock and signals _readEvent. The data thread drains the
 * queue, merges the samples into _sweepBuffer and raises a sweep event each time the buffer fills.
 * Close signals _closeEvent and waits for the data thread to stop.
 */
namespace RalnoVan.WiSpy.Devices {
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Security;
    using System.Threading;
    using Microsoft.Win32.SafeHandles;
    using RalnoVan.Diagnostics;
    using RalnoVan.Core.IO;
    using RalnoVan.WiSpy;
    using ISweepSettings = RalnoVan.WiSpy.Interfaces.ISweepSettings;
    
    public abstract class WiSpyV4 : UsbDevice
    {
        public WiSpyV4(string name) : base(name)
        {
            this._itsLogger = new Logger(this);
            this._closeEvent = new ManualResetEvent(false);
            this._readErrorEvent = new ManualResetEvent(false);
            this._readEvent = new ManualResetEvent(false);
            // The order of this array fixes what WaitAny returns in ReadDataThreadFunc: 0 is
            // close, 1 is read error and 2 is data ready. WaitAny reports the lowest signalled
            // index, so a close wins over pending data.
            this._events = new WaitHandle[] { this._closeEvent, this._readErrorEvent, this._readEvent };
            this._dataReadQueue = new Queue<byte[]>();
        }

        /// <summary>
        /// Signalling _closeEvent first makes the data thread abort the reader and return, which
        /// lets the Join below succeed before the base class releases the device.
        /// </summary>
        public override void Close()
        {
            this._closeEvent.Set();
            if (this._dataThread != null)
            {
                // If the thread is not done within 500 ms it is aborted, so Close never blocks for
                // much longer than that.
                if (!this._dataThread.Join(500))
                {
                    this.ItsLogger.Warn("_dataThread failed to close normally");
                    this._dataThread.Abort();
                }
                this._dataThread = null;
            }
            base.Close();
        }

        /// <summary>
        /// Releases the device without touching the events or threads, to pair with OpenMinimal.
        /// </summary>
        public override void CloseMinimal()
        {
            base.Close();
        }

        /// <summary>
        /// Sends a command that has no payload, so the length bits stay zero and byte 2 carries
        /// only the sequence. Returns SetFeature's result.
        /// </summary>
        public bool SendSingleCommand(CommandId command)
        {
            byte[] report = new byte[0x20];
            // The sequence sits in bits 5–6 of byte 2. For example, with _sequence at 3 this gives
            // 0x60, and the counter wraps to 0.
            byte sequenceBits = (byte)((this._sequence & 3) << 5);
            this._sequence = (this._sequence + 1) % 4;
            report[0] = (byte) ReportId.Command;
            report[1] = (byte) command;
            report[2] = sequenceBits;
            if (!this.SetFeature(ref report))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Row 1 of calPoints supplies one byte per column. Row 0 supplies a 24-bit little-endian
        /// value, but only for columns 4 and up. The code treats the array as two rows, so Length /
        /// 2 is the column count.
        /// </summary>
        public bool SetCalibration(uint[,] calPoints)
        {
            byte[] buffer = new byte[0x20];
            int index = 0;
            // With 6 columns this is 4 + 2 * 4 = 12 (0x0C). Byte 3 then gets 6 - 4 = 2.
            byte lengthBits = (byte)((4 + (((calPoints.Length / 2) - 4) * 4)) & 0x1f);
            byte sequenceBits = (byte)((this._sequence & 3) << 5);
            this._sequence = (this._sequence + 1) % 4;
            buffer[index++] = (byte) ReportId.Command;
            buffer[index++] = (byte) CommandId.SetCal;
            buffer[index++] = (byte)(lengthBits | sequenceBits);
            int columnCount = calPoints.Length / 2;
            buffer[index++] = (byte)(columnCount - 4);
            for (int i = 0; i < 4; i++)
            {
                buffer[index++] = (byte) calPoints[1, i];
            }
            // Data starts at index 8 and each extra column adds 4 bytes, so the 32-byte buffer
            // holds at most 10 columns. An eleventh throws IndexOutOfRangeException.
            for (int j = 4; j < columnCount; j++)
            {
                buffer[index++] = (byte) calPoints[1, j];
                buffer[index++] = (byte) (calPoints[0, j] & 0xff);
                buffer[index++] = (byte) ((calPoints[0, j] >> 8) & 0xff);
                buffer[index++] = (byte) ((calPoints[0, j] >> 0x10) & 0xff);
            }
            return this.SetFeature(ref buffer);
        }

        /// <summary>
        /// Sends freq as four little-endian bytes after a length of 4. For example, 0x00123456 goes
        /// out as 56 34 12 00 in bytes 3–6.
        /// </summary>
        public bool SetTransceiverFreq(uint freq)
        {
            byte[] buffer = new byte[0x20];
            int index = 0;
            byte lengthAndSequence = (byte) (4 | ((this._sequence & 3) << 5));
            this._sequence = (this._sequence + 1) % 4;
            buffer[index++] = (byte) ReportId.Command;
            buffer[index++] = (byte) CommandId.XcvrFreq;
            buffer[index++] = lengthAndSequence;
            buffer[index++] = (byte) (freq & 0xff);
            buffer[index++] = (byte) ((freq >> 8) & 0xff);
            buffer[index++] = (byte) ((freq >> 0x10) & 0xff);
            buffer[index] = (byte) ((freq >> 0x18) & 0xff);
            return this.SetFeature(ref buffer);
        }

        /// <summary>
        /// Wraps the settings' bytes in a SetConfig report and returns false, without sending, if
        /// the built report is not exactly 32 bytes.
        /// </summary>
        protected bool SetConfiguration(SweepSettingsV4 sweepSettings)
        {
            bool isSent = false;
            byte[] buffer = this.SetConfigCommand(sweepSettings.ToBytes);
            if ((buffer != null) && (buffer.Length == 0x20))
            {
                isSent = this.SetFeature(ref buffer);
            }
            return isSent;
        }

        /// <summary>
        /// Builds the report but does not send it. It still advances _sequence, so each call uses
        /// up one sequence value. For example, an 8-byte payload with _sequence at 1 gives byte 2 =
        /// 0x08 | 0x20 = 0x28.
        /// </summary>
        protected byte[] SetConfigCommand(byte[] payload)
        {
            byte[] destinationArray = new byte[0x20];
            byte lengthAndSequence = (byte) ((payload.Length & 0x1f) | ((this._sequence & 3) << 5));
            this._sequence = (this._sequence + 1) % 4;
            destinationArray[0] = (byte) ReportId.Command;
            destinationArray[1] = (byte) CommandId.SetConfig;
            destinationArray[2] = lengthAndSequence;
            // The payload starts at offset 3, so anything longer than 29 bytes makes Array.Copy
            // throw.
            Array.Copy(payload, 0, destinationArray, 3, payload.Length);
            return destinationArray;
        }

        /// <summary>
        /// Loops on blocking reads of up to 64 bytes and stops at the first IOException or
        /// OperationCanceledException. A read of zero bytes just loops again. A thread abort is
        /// swallowed, and the thread is always removed from the registry.
        /// </summary>
        protected void PacketReaderThreadFunc()
        {
            try
            {
                RalnoVan.Diagnostics.ThreadRegistry.Instance.AddThread();
                // The wrapper is created with ownsHandle false, so disposing the stream below
                // leaves the device handle open for the base class to close.
                SafeFileHandle handle = new SafeFileHandle(this.Handle.DangerousGetHandle(), false);
                FileStream stream = new FileStream(handle, FileAccess.ReadWrite, 0x1000, true);
                try
                {
                    while (true)
                    {
                        // A new array is allocated on each pass, but QueuePacket copies anyway, so
                        // later reads never alter a queued packet.
                        byte[] packetBuffer = new byte[0x40];
                        try
                        {
                            int bytesRead = stream.Read(packetBuffer, 0, packetBuffer.Length);
                            if (bytesRead > 0)
                            {
                                this.QueuePacket(packetBuffer, bytesRead);
                            }
                        }
                        catch (IOException exception)
                        {
                            this.ItsLogger.Info(exception.ToString());
                            break;
                        }
                        catch (OperationCanceledException exception)
                        {
                            this.ItsLogger.Info(exception.ToString());
                            break;
                        }
                    }
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Dispose();
                    }
                }
            }
            catch (ThreadAbortException)
            {
            }
            finally
            {
                RalnoVan.Diagnostics.ThreadRegistry.Instance.RemoveThread();
            }
        }

        /// <summary>
        /// Copies only the bytes actually read, so each queued array's length equals bytesRead.
        /// </summary>
        protected void QueuePacket(byte[] packetBuffer, int bytesRead)
        {
            byte[] item = new byte[bytesRead];
            Array.Copy(packetBuffer, item, bytesRead);
            lock (this._itsDataReadQueueLock)
            {
                this._dataReadQueue.Enqueue(item);
                // The event is set inside the same lock that ProcessPackets uses to drain the
                // queue and reset the event. A packet queued right after a drain therefore sets
                // the event after the reset and is not missed.
                this._readEvent.Set();
            }
        }

        /// <summary>
        /// Completes one asynchronous read, queues any data, and starts the next read from inside
        /// the callback, keeping a read chain going. Cancellation or disposal ends the chain
        /// through _closeEvent. Any other exception ends it through _readErrorEvent.
        /// </summary>
        protected void ReadDataCallback(IAsyncResult state)
        {
            ReadState asyncState = (ReadState) state.AsyncState;
            try
            {
                asyncState.BytesRead = asyncState.Stream.EndRead(state);
                if (asyncState.BytesRead > 0)
                {
                    this.QueueMessageRead(asyncState);
                }
                asyncState.Stream.BeginRead(asyncState.Buffer, 0, asyncState.Buffer.Length, new AsyncCallback(this.ReadDataCallback), asyncState);
            }
            catch (OperationCanceledException exception)
            {
                this.ItsLogger.Warn(exception.ToString());
                this._closeEvent.Set();
            }
            catch (ObjectDisposedException exception)
            {
                this.ItsLogger.Warn(exception.ToString());
                this._closeEvent.Set();
            }
            catch (Exception exception)
            {
                this.ItsLogger.Warn(exception.ToString());
                this._readErrorEvent.Set();
            }
        }

        public override ISweepSettings ItsSweepSettings
        {
            get
            {
                return this._itsSweepSettings;
            }
            set
            {
                // A value that is not SweepSettingsV4, null included, is rejected with
                // ApplicationException, so _itsSweepSettings always has the type the command
                // builders need.
                SweepSettingsV4 item = value as SweepSettingsV4;
                if (item == null)
                {
                    throw new ApplicationException("Invalid settings type for device.");
                }
                this._itsSweepSettings = item;
            }
        }

        protected override Logger ItsLogger
        {
            get
            {
                return this._itsLogger;
            }
        }

        /// <summary>
        /// Configuration must succeed before the data thread starts. On failure this throws and no
        /// thread is started. GetDeviceCapabilities runs only after the thread is running.
        /// </summary>
        public override void Open()
        {
            base.Open();
            int retryCount = 0;
            bool isConfigured = this.SetConfiguration(this._itsSweepSettings);
            // retryCount++ < 5 passes for 0 through 4, giving one first try plus 5 retries. That
            // is up to 6 attempts, about 2.5 s of sleeping in all.
            while (!isConfigured && (retryCount++ < 5))
            {
                Thread.Sleep(500);
                isConfigured = this.SetConfiguration(this._itsSweepSettings);
            }
            if (isConfigured)
            {
                // A previous Close left this event set. Without the reset, the new data thread
                // would see index 0 at once and quit.
                this._closeEvent.Reset();
                if (this._dataThread != null)
                {
                    this._dataThread.Abort();
                    this.ItsLogger.Warn("Attempted second thread creation, killing original");
                }
                this._dataThread = new Thread(new ThreadStart(this.ReadDataThreadFunc)) {
                    IsBackground = true,
                    Priority = ThreadPriority.Highest
                };
                this._dataThread.Start();
            }
            else
            {
                throw new ApplicationException("Unable to initialize device.");
            }
            this.GetDeviceCapabilities(Handle);
        }

        /// <summary>
        /// Opens the device without sending configuration or starting threads.
        /// </summary>
        public override void OpenMinimal()
        {
            base.Open();
        }

        /// <summary>
        /// Packet layout: bytes 1–2 hold the sample index, byte 3 an offset, byte 4 is not used,
        /// and samples start at byte 5. Packets are processed outside the lock so the reader is not
        /// held up.
        /// </summary>
        protected void ProcessPackets()
        {
            List<byte[]> packets = new List<byte[]>();
            lock (this._itsDataReadQueueLock)
            {
                while (this._dataReadQueue.Count > 0)
                {
                    packets.Add(this._dataReadQueue.Dequeue());
                }
                this._readEvent.Reset();
            }
            foreach (byte[] buffer in packets)
            {
                int packetIndex = this.GetPacketIndex(buffer);
                int indexOffset = buffer[3];
                int unusedHeaderByte = buffer[4];
                // A packet whose index jumps past the expected position means packets were lost.
                // The packet is dropped and assembly restarts at 0, so only a packet whose index
                // is at most the offset is accepted next.
                if (packetIndex > (this._packetPos + indexOffset))
                {
                    this._packetPos = 0;
                    continue;
                }
                this._packetPos = packetIndex;
                // This is the number of new samples still needed, capped at the packet's data
                // bytes. For example, with 256 readings, dither 1, position 240 and offset 0, it
                // is 16. At position 0 it would be 256, capped to 59 for a 64-byte packet.
                int length = (((int) ItsSweepSettings.MyReadingsPerSweep - this._packetPos) + indexOffset) / this._itsSweepSettings.MyDitherSteps;
                if (length > (buffer.Length - 5))
                {
                    length = buffer.Length - 5;
                }
                this.MergeDitheredPackets(buffer, length);
                this._packetPos += length * this._itsSweepSettings.MyDitherSteps;
                // On a full sweep the finished buffer becomes the source for the skipped dither
                // slots of the next sweep. A new buffer is allocated, so the emitted data is not
                // overwritten.
                if ((long) this._packetPos >= (long) ItsSweepSettings.MyReadingsPerSweep)
                {
                    this._previousSweepBuffer = this._sweepBuffer;
                    this.InvokeSweepReadEvent(new SweepData(this._sweepBuffer));
                    this._packetPos = 0;
                    this._sweepBuffer = new byte[ItsSweepSettings.MyReadingsPerSweep];
                }
            }
        }

        /// <summary>
        /// Runs until _closeEvent is signalled. It sets up the sweep buffers and starts the reader
        /// thread, then processes packets whenever _readEvent fires.
        /// </summary>
        protected void ReadDataThreadFunc()
        {
            try
            {
                RalnoVan.Diagnostics.ThreadRegistry.Instance.AddThread();
                this._readingsPerSweep = (int) this._itsSweepSettings.MyReadingsPerSweep;
                this._sweepBuffer = new byte[ItsSweepSettings.MyReadingsPerSweep];
                // For the first sweep the previous buffer is the same array, so skipped dither
                // slots copy onto themselves and keep their initial zeros.
                this._previousSweepBuffer = this._sweepBuffer;
                this._packetPos = 0;
                this._readerThread = new Thread(new ThreadStart(this.PacketReaderThreadFunc));
                this._readerThread.Start();
                while (true)
                {
                    // A read error or a 1000 ms timeout just leads to another wait. Only index 0
                    // ends the loop.
                    switch (WaitHandle.WaitAny(this._events, WatchDogTimeout, false))
                    {
                        case 0:
                        {
                            this._readerThread.Abort();
                            return;
                        }
                        case 1:
                        case WaitHandle.WaitTimeout:
                        {
                            break;
                        }
                        default:
                        {
                            this.ProcessPackets();
                            break;
                        }
                    }
                }
            }
            catch (ThreadAbortException)
            {
                this._readerThread.Abort();
            }
            finally
            {
                RalnoVan.Diagnostics.ThreadRegistry.Instance.RemoveThread();
            }
        }

        /// <summary>
        /// Writes one new sample every MyDitherSteps slots, starting at _packetPos, and fills the
        /// slots between from the previous sweep. With dither 2, position 10 and length 3, new
        /// bytes go to 10, 12 and 14, and 11 and 13 are copied. It leaves _packetPos unchanged;
        /// ProcessPackets advances it.
        /// </summary>
        protected void MergeDitheredPackets(byte[] newPacketData, long length)
        {
            long packetOffset = 5L;
            long sweepPos = this._packetPos;
            long packetEnd = packetOffset + length;
            long nextDitherPos = this._packetPos;
            try
            {
                while (packetOffset < packetEnd)
                {
                    while (sweepPos != nextDitherPos)
                    {
                        this._sweepBuffer[sweepPos] = this._previousSweepBuffer[sweepPos];
                        sweepPos += 1L;
                    }
                    this._sweepBuffer[sweepPos] = newPacketData[packetOffset];
                    sweepPos += 1L;
                    packetOffset += 1L;
                    nextDitherPos += this._itsSweepSettings.MyDitherSteps;
                }
            }
            catch (IndexOutOfRangeException exception)
            {
                this.ItsLogger.Warn(exception.Message);
            }
        }

        protected void QueueMessageRead(ReadState readState)
        {
            this.QueuePacket(readState.Buffer, readState.BytesRead);
        }

        /// <summary>
        /// Reads bytes 1–2 as a little-endian 16-bit value. For example, 0x34, 0x12 gives 0x1234.
        /// </summary>
        protected int GetPacketIndex(byte[] buffer)
        {
            return (buffer[1] | (buffer[2] << 8));
        }

        protected static int _instanceNumber;

        protected System.Threading.Thread _dataThread;
        protected readonly System.Threading.ManualResetEvent _closeEvent;

        private readonly object _itsDataReadQueueLock = new object();
        protected readonly System.Threading.ManualResetEvent _readEvent;
        protected readonly System.Threading.ManualResetEvent _readErrorEvent;
        protected readonly System.Threading.WaitHandle[] _events;
        protected SweepSettingsV4 _itsSweepSettings;
        /// <summary>
        /// A rolling value from 0 to 3 shared by every command builder. Each report takes the
        /// current value and then advances it.
        /// </summary>
        protected int _sequence;

        private readonly System.Collections.Generic.Queue<byte[]> _dataReadQueue;
        private readonly RalnoVan.Diagnostics.Logger _itsLogger;

        /// <summary>
        /// Carries the stream, the buffer and the byte count between BeginRead and
        /// ReadDataCallback.
        /// </summary>
        protected sealed class ReadState
        {
            public ReadState(System.IO.FileStream stream, int bufferSize)
            {
                this._stream = stream;
                this._buffer = new byte[bufferSize];
                this.BytesRead = 0;
            }
            
            public System.IO.FileStream Stream
            {
                get
                {
                    return this._stream;
                }
            }

            public byte[] Buffer
            {
                get
                {
                    return this._buffer;
                }
            }

            public int BytesRead
            {
                get
                {
                    return this._bytesRead;
                }
                set
                {
                    this._bytesRead = value;
                }
            }

            private readonly System.IO.FileStream _stream;
            private readonly byte[] _buffer;
            private int _bytesRead;
        }
        
        /// <summary>
        /// Wait limit in milliseconds for each WaitAny in the data thread.
        /// </summary>
        protected const int WatchDogTimeout = 1000;

        protected bool _armReadThread;

        protected int _packetPos;

        protected byte[] _previousSweepBuffer;
        protected int _readingsPerSweep;
        protected byte[] _sweepBuffer;

        private System.Threading.Thread _readerThread;

        /// <summary>
        /// Goes in byte 0 of every command report.
        /// </summary>
        protected enum ReportId : byte
        {
            Command = 0x53,
        }

        /// <summary>
        /// Goes in byte 1 of a command report.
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
            WritePll = 80,
            ClearCal = 0x60,
            SetCal = 0x67,
            GetCal = 0x68,
            StopSweep = 0x85,
            StartSweep = 0x89,
        }
    }
}
