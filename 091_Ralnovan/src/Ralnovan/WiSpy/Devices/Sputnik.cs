/*
 * Streams spectrum sweeps from a networked source over two TCP connections to the host in ItsHost:
 * a feed connection that carries binary sweep frames and a command connection that pushes sweep
 * settings. Open connects both sockets and waits briefly. If the command connection has sent
 * nothing by then, the device runs read-only and the command socket is dropped. Otherwise Open
 * sends the settings as text lines and then "start". Open then starts a BackgroundWorker whose
 * loop receives feed data, parses each buffer into SweepData and raises sweep-read events. The
 * parser remembers the header's configuration tag and raises ConfigurationChangedEvent when a
 * frame disagrees with it or with the current settings.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RalnoVan.Diagnostics;
using RalnoVan.Core.IO;

namespace RalnoVan.WiSpy.Devices
{
    public abstract partial class Sputnik : SweepDevice
    {
        private readonly Logger _itsLogger;
        /// <summary>
        /// Set by Open from the 200 ms probe of the command connection. When true, no commands are
        /// ever sent.
        /// </summary>
        private bool _itsReadOnlyFlag;
        public Sputnik(string path)
            : base(path)
        {
            _itsLogger = new Logger(this);
        }

        /// <summary>
        /// Base constant that subclasses may override; SputnikDBx2 overrides it with the same -134
        /// value.
        /// </summary>
        public override float ItsAmplitudeOffsetDbm
        {
            get { return -134; } // Hardware dependant value based on quantization method
        }

        public override float ItsAmplitudeResolutionDbm
        {
            get { return 0.5f; } // Hardware dependant value based on quantization method
        }

        /// <summary>
        /// A new worker is created on every Open. bw_DoWork reads this property to see whether
        /// Close has asked it to stop.
        /// </summary>
        private BackgroundWorker ItsBackgroundWorker { get; set; }

        /// <summary>
        /// The command connection and the feed connection (ItsFeedPort) go to the same host on
        /// fixed, adjacent ports.
        /// </summary>
        private int ItsCommandPort
        {
            get { return 55554; }
        }

        private Socket ItsCommandSocket { get; set; }

        public override byte ItsDefaultDitherSteps
        {
            get { return 1; }
        }

        private Socket ItsFeedSocket { get; set; }

        private int ItsFeedPort
        {
            get { return 55555; }
        }

        /// <summary>
        /// SputnikDBx2 sets this in its constructor. It must be set before Open, because both
        /// Connect calls use it.
        /// </summary>
        public string ItsHost { get; protected set; }

        protected override Logger ItsLogger
        {
            get { return _itsLogger; }
        }

        public bool ItsReadOnlyFlag
        {
            get { return (_itsReadOnlyFlag); }
            private set { _itsReadOnlyFlag = value; }
        }

        /// <summary>
        /// Null until the first frame is parsed. After that it holds the last header tag seen, so
        /// later frames can be compared against it.
        /// </summary>
        private int? ItsSweepConfigTag { get; set; }

        /// <summary>
        /// Cancellation is only a request. The worker notices it after its next Receive returns,
        /// and closing the feed socket makes that happen. The worker catches
        /// ObjectDisposedException and SocketException for a socket closed underneath it.
        /// </summary>
        public override void Close()
        {
            try
            {
                ItsBackgroundWorker.CancelAsync();

                ItsFeedSocket.Shutdown(SocketShutdown.Both);
                ItsFeedSocket.Close();
                ItsFeedSocket = null;

                ItsCommandSocket.Shutdown(SocketShutdown.Both);
                ItsCommandSocket.Close();
                ItsCommandSocket = null;
            }
            catch (NullReferenceException e)
            {
                ItsLogger.Warn(e.Message);
            }
        }

        /// <summary>
        /// Each socket is created only when its property is null, so a repeated Open keeps existing
        /// connections. A new background worker is still started every time.
        /// </summary>
        public override void Open()
        {
            if (ItsFeedSocket == null)
            {
                Socket feedSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                feedSocket.Connect(ItsHost, ItsFeedPort);
                ItsFeedSocket = feedSocket;
            }
            if (ItsCommandSocket == null)
            {
                ItsCommandSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                ItsCommandSocket.Connect(ItsHost, ItsCommandPort);
                // The 200 ms wait gives the server time to send something. If Available is still 0
                // afterwards, the connection is treated as read-only.
                Thread.Sleep(200);
                ItsReadOnlyFlag = ItsCommandSocket.Available == 0;
            }
            // In read-only mode only the feed connection stays open. Sweeps are still received,
            // but the device's settings are left unchanged.
            if (ItsReadOnlyFlag)
            {
                ItsCommandSocket.Shutdown(SocketShutdown.Both);
                ItsCommandSocket.Close();
                ItsCommandSocket = null;
            }
            else
            {
                UTF8Encoding encoding = new UTF8Encoding();
                // The start frequency is sent in kHz. For example, 2400000000 Hz becomes "set fm
                // 2400000". Step, bandwidth, reading count and dwell are sent in their stored
                // units.
                string startCommand = "set fm " + (ItsSweepSettings.MyStartFrequencyHz / 1000) + "\n";
                string stepCommand = "set ss " + ItsSweepSettings.MyStepSizeHz + "\n";
                string resolutionCommand = "set fb " + ItsSweepSettings.MyResolutionBandwidthHz + "\n";
                string readingsCommand = "set pp " + ItsSweepSettings.MyReadingsPerSweep + "\n";
                string dwellCommand = "set dt " + ItsSweepSettings.MyDwellTime + "\n";

                ItsCommandSocket.Send(encoding.GetBytes(startCommand));
                ItsCommandSocket.Send(encoding.GetBytes(stepCommand));
                ItsCommandSocket.Send(encoding.GetBytes(resolutionCommand));
                ItsCommandSocket.Send(encoding.GetBytes(readingsCommand));
                ItsCommandSocket.Send(encoding.GetBytes(dwellCommand));
                // "start" is sent last, so the settings are in place before sweeping begins.
                ItsCommandSocket.Send(encoding.GetBytes("start\n"));
            }
            // WorkerSupportsCancellation must be true, or the CancelAsync call in Close would
            // throw.
            ItsBackgroundWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            ItsBackgroundWorker.DoWork += bw_DoWork;
            ItsBackgroundWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Registers itself with ThreadRegistry for the life of the loop. RemoveThread runs when
        /// the loop breaks or after one of the two caught exceptions.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            ThreadRegistry.Instance.AddThread();

            // The same 10240-byte buffer is reused for every Receive. Each parse starts at its
            // first byte.
            byte[] readBuffer = new byte[10240];
            try
            {
                while (true)
                {
                    int bytesReceived = ItsFeedSocket.Receive(readBuffer);
                    // A zero-byte receive means the peer closed the connection. The loop reports
                    // the device as removed and ends.
                    if (bytesReceived == 0)
                    {
                        DeviceRemovedEvent.Raise(this, new DeviceEventArgs(this));
                        break;
                    }
                    SweepData sweepData = ParseRawDataToSweep(readBuffer);

                    if (sweepData != null)
                    {
                        InvokeSweepReadEvent(sweepData);
                    }

                    // Checked only after a receive completes, so a pending cancellation waits for
                    // the next data or for the socket to close.
                    if (ItsBackgroundWorker.CancellationPending)
                    {
                        break;
                    }
                }
            }
            catch (ObjectDisposedException objDispError)
            {
                ItsLogger.Warn(objDispError.Message);
            }
            catch (SocketException sockError)
            {
                ItsLogger.Warn(sockError.Message);
            }

            ThreadRegistry.Instance.RemoveThread();
        }

        /// <summary>
        /// Reads a little-endian header of 27 bytes: sync, sequence, data size, start kHz, step,
        /// bandwidth, amplitude count, dwell, dither and tag. The amplitude bytes follow. Any
        /// caught read error returns null, and the frame is skipped.
        /// </summary>
        private SweepData ParseRawDataToSweep(byte[] data)
        {
            // The buffer passed in from bw_DoWork is always 10240 bytes long, so from that path
            // this check never returns early.
            if (data.Length < 32)
                return null;

            try
            {
                MemoryStream mStream = new MemoryStream(data);
                BinaryReader reader = new BinaryReader(mStream);

                uint syncWord = reader.ReadUInt32();

                // A frame that does not begin with this exact sync word is dropped without raising
                // any event.
                if (syncWord != 0xDECAFBAD)
                    return null;

                uint dwSequenceNumber = reader.ReadUInt32();
                ushort wDataSize = reader.ReadUInt16();
                float dwStartFrequency = reader.ReadUInt32();
                uint dwFrequencyStepSize = reader.ReadUInt32();
                uint dwFilterBandwidth = reader.ReadUInt32();
                ushort wAmplitudeDataSize = reader.ReadUInt16();
                byte chDwellTime = reader.ReadByte();
                byte chDitherSteps = reader.ReadByte();
                byte chSweepConfigTag = reader.ReadByte();

                // ReadBytes returns fewer bytes, rather than throwing, if the stream ends before
                // wAmplitudeDataSize bytes have been read.
                byte[] amplitudeData = reader.ReadBytes(wAmplitudeDataSize);

                // On the first frame the tag is stored, and a change is raised only if the header
                // differs from the settings. For example, a header start of 2400000 matches a
                // MyStartFrequencyHz of 2400000000.
                if (!ItsSweepConfigTag.HasValue)
                {
                    ItsSweepConfigTag = chSweepConfigTag;

                    if (dwStartFrequency != (ItsSweepSettings.MyStartFrequencyHz/1000) ||
                        dwFrequencyStepSize != (ItsSweepSettings.MyStepSizeHz) ||
                        dwFilterBandwidth != (ItsSweepSettings.MyResolutionBandwidthHz) ||
                        wAmplitudeDataSize != (ItsSweepSettings.MyReadingsPerSweep) ||
                        chDwellTime != (ItsSweepSettings.MyDwellTime))
                    {
                        ConfigurationChangedEvent.Raise(this, new ConfigurationChangedEventArgs(this, dwStartFrequency, dwFrequencyStepSize, dwFilterBandwidth, wAmplitudeDataSize, chDwellTime, chDitherSteps, chSweepConfigTag));
                    }
                }
                else if (chSweepConfigTag != ItsSweepConfigTag || !ItsSweepConfigTag.HasValue)
                {
                    ItsSweepConfigTag = chSweepConfigTag;
                    ConfigurationChangedEvent.Raise(this, new ConfigurationChangedEventArgs(this, dwStartFrequency, dwFrequencyStepSize, dwFilterBandwidth, wAmplitudeDataSize, chDwellTime, chDitherSteps, chSweepConfigTag));
                }

                // Only the amplitude bytes reach SweepData. The header fields are used for change
                // detection alone.
                return (new SweepData(amplitudeData));
            }
            catch (ArgumentNullException e)
            {
                ItsLogger.Info(e.Message);
            }
            catch (ArgumentOutOfRangeException e)
            {
                ItsLogger.Info(e.Message);
            }
            catch (ArgumentException e)
            {
                ItsLogger.Info(e.Message);
            }
            catch (EndOfStreamException e)
            {
                ItsLogger.Info(e.Message);
            }
            catch (ObjectDisposedException e)
            {
                ItsLogger.Info(e.Message);
            }
            catch (IOException e)
            {
                ItsLogger.Info(e.Message);
            }
            // Reached only after one of the exceptions above has been logged. bw_DoWork skips null
            // results.
            return null;
        }
    }
}
