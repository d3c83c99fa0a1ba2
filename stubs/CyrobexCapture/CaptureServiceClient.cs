// Stand-in for the WLAN Pi Go's capture service link (the device's own protocol is in no file here): a plain capture device that plays the frames of a pcap file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace CyrobexCapture
{
    /// <summary>A frame the device captured: when, on which frequency, how strong, and the 802.11 frame itself.</summary>
    public sealed class CapturedFrame
    {
        public DateTime Timestamp { get; set; }

        public int FrequencyMHz { get; set; }

        public int SignalDbm { get; set; }

        public int NoiseDbm { get; set; }

        public double RateMbps { get; set; }

        public byte[] Frame { get; set; }
    }

    /// <summary>
    /// The link to a capture device's service. The device is a stand-in: while a capture file is named (CaptureFile,
    /// else the CYROBEX_CAPTURE_FILE environment variable), every endpoint answers as a device whose radio plays that
    /// file's frames; with none named, the connection is refused, as where no device listens. While started, the radio
    /// hears the frames captured on the frequency it is tuned to (a frame without a radio header on any), in the file's
    /// own timing (a gap of more than a second counts as one), and starts the file again at its end. It reads classic
    /// pcap files of 802.11 frames, with or without a radiotap header.
    /// </summary>
    public sealed class CaptureServiceClient
    {
        public const string CaptureFileVariable = "CYROBEX_CAPTURE_FILE";

        private static readonly int[] FieldSizes = { 8, 1, 1, 4, 2, 1, 1 };
        private static readonly int[] FieldAlignments = { 8, 1, 1, 2, 1, 1, 1 };
        private static string _captureFile;
        private readonly List<CapturedFrame> _frames;
        private readonly List<TimeSpan> _offsets = new List<TimeSpan>();
        private readonly object _gate = new object();
        private int _tunedFrequency;
        private int _run;
        private bool _started;
        private bool _closed;

        public CaptureServiceClient(IPAddress address, int port)
        {
            string file = CaptureFile;
            if (string.IsNullOrEmpty(file))
            {
                throw new SocketException((int)SocketError.ConnectionRefused);
            }
            _frames = ReadFrames(File.ReadAllBytes(file));
            Frequencies = _frames.Select(frame => frame.FrequencyMHz).Where(frequency => frequency > 0).Distinct().OrderBy(frequency => frequency).ToList();
        }

        /// <summary>The file the stand-in device plays; unset, the environment variable's.</summary>
        public static string CaptureFile
        {
            get { return _captureFile ?? Environment.GetEnvironmentVariable(CaptureFileVariable); }
            set { _captureFile = value; }
        }

        /// <summary>The frequencies its radio tunes to: those the file's frames were captured on.</summary>
        public IReadOnlyList<int> Frequencies { get; }

        public event Action<CapturedFrame> FrameCaptured;

        public event Action Closed;

        public void Tune(int frequencyMHz)
        {
            _tunedFrequency = frequencyMHz;
        }

        public void Start()
        {
            lock (_gate)
            {
                if (_started || _closed)
                {
                    return;
                }
                _started = true;
                int run = ++_run;
                new Thread(() => Play(run)) { IsBackground = true, Name = "CyrobexCapture player" }.Start();
            }
        }

        public void Stop()
        {
            lock (_gate)
            {
                _started = false;
                Monitor.PulseAll(_gate);
            }
        }

        public void Close()
        {
            lock (_gate)
            {
                if (_closed)
                {
                    return;
                }
                _closed = true;
                _started = false;
                Monitor.PulseAll(_gate);
            }
            Closed?.Invoke();
        }

        private void Play(int run)
        {
            while (true)
            {
                TimeSpan previous = TimeSpan.Zero;
                for (int i = 0; i < _frames.Count; i++)
                {
                    if (!Wait(run, _offsets[i] - previous))
                    {
                        return;
                    }
                    previous = _offsets[i];
                    CapturedFrame recorded = _frames[i];
                    int tuned = _tunedFrequency;
                    if (recorded.FrequencyMHz == 0 || recorded.FrequencyMHz == tuned)
                    {
                        FrameCaptured?.Invoke(new CapturedFrame
                        {
                            Timestamp = DateTime.Now, FrequencyMHz = recorded.FrequencyMHz == 0 ? tuned : recorded.FrequencyMHz,
                            SignalDbm = recorded.SignalDbm, NoiseDbm = recorded.NoiseDbm, RateMbps = recorded.RateMbps, Frame = recorded.Frame
                        });
                    }
                }
                if (!Wait(run, TimeSpan.FromMilliseconds(100)))
                {
                    return;
                }
            }
        }

        /// <summary>Waits out the gap (at most a second); false once this run of the player has been stopped.</summary>
        private bool Wait(int run, TimeSpan gap)
        {
            lock (_gate)
            {
                if (_started && run == _run && gap > TimeSpan.Zero)
                {
                    Monitor.Wait(_gate, gap > TimeSpan.FromSeconds(1) ? TimeSpan.FromSeconds(1) : gap);
                }
                return _started && run == _run;
            }
        }

        private List<CapturedFrame> ReadFrames(byte[] file)
        {
            uint magic = file.Length >= 24 ? BitConverter.ToUInt32(file, 0) : 0;
            bool swapped = magic == 0xD4C3B2A1 || magic == 0x4D3CB2A1;
            bool nanoseconds = magic == 0xA1B23C4D || magic == 0x4D3CB2A1;
            if (!swapped && !nanoseconds && magic != 0xA1B2C3D4)
            {
                throw new InvalidDataException("Not a pcap file.");
            }
            uint linkType = Read32(file, 20, swapped);
            if (linkType != 105 && linkType != 127)
            {
                throw new InvalidDataException("Not a capture of 802.11 frames: link type " + linkType + ".");
            }

            var frames = new List<CapturedFrame>();
            long firstTicks = 0;
            for (int at = 24; at + 16 <= file.Length;)
            {
                long ticks = Read32(file, at, swapped) * TimeSpan.TicksPerSecond + (nanoseconds ? Read32(file, at + 4, swapped) / 100 : Read32(file, at + 4, swapped) * 10L);
                int length = (int)Read32(file, at + 8, swapped);
                at += 16;
                if (length > file.Length - at)
                {
                    break;
                }
                var record = new byte[length];
                Array.Copy(file, at, record, 0, length);
                at += length;
                if (frames.Count == 0)
                {
                    firstTicks = ticks;
                }
                frames.Add(linkType == 127 ? ReadRadiotap(record) : new CapturedFrame { Frame = record });
                _offsets.Add(TimeSpan.FromTicks(Math.Max(0, ticks - firstTicks)));
            }
            return frames;
        }

        /// <summary>
        /// The radiotap fields up to the antenna noise (timestamp, flags, rate, channel, hopping, signal, noise), each
        /// at its alignment after the present words; a frame that ends in its FCS (flag 0x10) loses it.
        /// </summary>
        private static CapturedFrame ReadRadiotap(byte[] record)
        {
            var frame = new CapturedFrame();
            int headerLength = record[2] | record[3] << 8;
            uint present = Read32(record, 4, false);
            int at = 4;
            while ((Read32(record, at, false) & 0x80000000) != 0)
            {
                at += 4;
            }
            at += 4;
            byte flags = 0;
            for (int field = 0; field < FieldSizes.Length; field++)
            {
                if ((present & (1u << field)) == 0)
                {
                    continue;
                }
                at = (at + FieldAlignments[field] - 1) / FieldAlignments[field] * FieldAlignments[field];
                switch (field)
                {
                    case 1: flags = record[at]; break;
                    case 2: frame.RateMbps = record[at] / 2.0; break;
                    case 3: frame.FrequencyMHz = record[at] | record[at + 1] << 8; break;
                    case 5: frame.SignalDbm = (sbyte)record[at]; break;
                    case 6: frame.NoiseDbm = (sbyte)record[at]; break;
                }
                at += FieldSizes[field];
            }
            int frameLength = record.Length - headerLength - ((flags & 0x10) != 0 ? 4 : 0);
            frame.Frame = new byte[Math.Max(0, frameLength)];
            Array.Copy(record, headerLength, frame.Frame, 0, frame.Frame.Length);
            return frame;
        }

        private static uint Read32(byte[] bytes, int at, bool swapped)
        {
            uint value = BitConverter.ToUInt32(bytes, at);
            return swapped ? (value >> 24) | ((value >> 8) & 0xFF00) | ((value << 8) & 0xFF0000) | (value << 24) : value;
        }
    }
}
