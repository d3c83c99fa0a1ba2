using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.WiPry.Enums;
using RalnoVan.WiPry.Helper;
using RalnoVan.WiPry.LibUsb;
using RalnoVan.WiPry.Models;
using RalnoVan.WiPry.Resources;
using RalnoVan.WiSpy.Capabilities;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.WiPry.Services
{
    /// <summary>
    /// A WiPry Clarity analyzer on USB. Starting a scan runs the handshake (discover, challenge,
    /// settings, spectrum start) over the bulk endpoints; after it each spectrum packet (a
    /// SPECTRUM_DEV2IOS header, then one RSSI byte per point) fills the sweep, and every
    /// ItsPointsPerSweep points make one sweep.
    /// </summary>
    public class WiPrySweepDevice : ISweepDevice
    {
        private const int InterfaceNumber = 0;
        private const uint TransferTimeoutMs = 1000;
        private const int ReadBufferSize = 512;

        private readonly IntPtr _handle;
        // The libusb the device was opened on; its calls stay there.
        private readonly ILibUsb _libUsb = LibUsbApi.ItsLibUsb;
        private CancellationTokenSource _scanCancellation;
        private Task _scanTask;

        public event EventHandler<EventPayload<ISweepDevice>> SweepDeviceConfigFailHandler;
        public event EventHandler<EventPayload<ISweepDevice>> SweepDataUpdated;

        /// <summary>
        /// Opens and claims the attached device with the identifier's vendor and product ids.
        /// </summary>
        public WiPrySweepDevice(DeviceIdentifier deviceIdentifier)
        {
            ItsDeviceIdentifier = deviceIdentifier;
            _handle = _libUsb.OpenDeviceWithVidPid(deviceIdentifier.ItsVid, deviceIdentifier.ItsPid);
            if (_handle == IntPtr.Zero)
            {
                throw new InvalidOperationException("No WiPry device is attached.");
            }
            var claimed = _libUsb.ClaimInterface(_handle, InterfaceNumber);
            if (claimed != Error.Success)
            {
                _libUsb.Close(_handle);
                throw new InvalidOperationException("The WiPry interface could not be claimed: " + claimed);
            }
            ItsDeviceState = DeviceState.UsbClaimed;
        }

        public DeviceIdentifier ItsDeviceIdentifier { get; }
        public HardwareVersion ItsHardwareVersion => HardwareVersion.WiPryClarity;
        public IDeviceCapabilities ItsDeviceCapabilities => null;
        public IDeviceConfig ItsDeviceConfig { get; set; }
        public IDeviceConfig ItsPingPongConfig { get; set; }
        public DeviceState ItsDeviceState { get; private set; }
        public CommunicationStage ItsCommunicationStage { get; private set; }

        /// <summary>Slope of the device's RSSI-to-dBm line, from its discover reply.</summary>
        public float ItsAmplitudeResolutionDbm { get; private set; }

        /// <summary>Offset of the device's RSSI-to-dBm line, from its discover reply.</summary>
        public float ItsAmplitudeOffsetDbm { get; private set; }

        /// <summary>The silicon id of the device (hex), from its discover reply.</summary>
        public string ItsSiliconId { get; private set; }

        /// <summary>The candidate number of the device, from its discover reply.</summary>
        public byte ItsCandidate { get; private set; }

        public void StartScanningAsync(BlockingCollection<SweepDataEventArgs> sweepDataBlockingCollection, bool forceStart = false)
        {
            if (_scanTask != null && !_scanTask.IsCompleted && !forceStart)
            {
                return;
            }
            StopScanning();
            var config = ItsDeviceConfig ?? WiPryDeviceConfigFactoryDefault();
            ItsDeviceConfig = config;
            _scanCancellation = new CancellationTokenSource();
            var token = _scanCancellation.Token;
            _scanTask = Task.Run(() => Scan(config, sweepDataBlockingCollection, token));
        }

        public void StopScanning()
        {
            if (_scanCancellation == null)
            {
                return;
            }
            _scanCancellation.Cancel();
            try { _scanTask.Wait(); } catch (AggregateException) { }
            _scanCancellation = null;
            _scanTask = null;
            if (ItsDeviceState == DeviceState.Streaming)
            {
                Send(new STOP_IOS2DEV { StartOfPacket = WiPryConstants.START_OF_PACKET, Length = (byte)Marshal.SizeOf(typeof(STOP_IOS2DEV)), Command = (byte)WiPryClarityCommand.DATA_STOP });
                ItsDeviceState = DeviceState.Idle;
            }
        }

        public void Close()
        {
            StopScanning();
            _libUsb.ReleaseInterface(_handle, InterfaceNumber);
            _libUsb.Close(_handle);
        }

        public void Dispose()
        {
            Close();
        }

        private IDeviceConfig WiPryDeviceConfigFactoryDefault()
        {
            return Configs.WiPryDeviceConfigFactory.GenerateDefaultTwoGhzConfig(ItsDeviceIdentifier);
        }

        private void Scan(IDeviceConfig config, BlockingCollection<SweepDataEventArgs> sweeps, CancellationToken token)
        {
            if (!Handshake(config))
            {
                ItsDeviceState = DeviceState.Unsupported;
                SweepDeviceConfigFailHandler?.Invoke(this, new EventPayload<ISweepDevice>(this));
                return;
            }
            ItsDeviceState = DeviceState.Streaming;
            ItsCommunicationStage = CommunicationStage.DataStreamMode;

            var sweep = new byte[config.ItsPointsPerSweep];
            var filled = 0;
            var headerSize = Marshal.SizeOf(typeof(SPECTRUM_DEV2IOS));
            while (!token.IsCancellationRequested)
            {
                if (!Receive(out var packet) || packet.Length <= headerSize)
                {
                    continue;
                }
                var header = FromBytes<SPECTRUM_DEV2IOS>(packet);
                if (header.StartOfPacket != WiPryConstants.START_OF_PACKET || header.PacketID != WiPryConstants.HEADER_DEV2IOS_RESPONSE_VALID)
                {
                    // A broken packet breaks the sweep; the next one starts a new sweep.
                    filled = 0;
                    continue;
                }
                foreach (var rssi in packet.Skip(headerSize))
                {
                    sweep[filled++] = rssi;
                    if (filled < sweep.Length)
                    {
                        continue;
                    }
                    var args = new SweepDataEventArgs(new SweepData(sweep, ItsDeviceIdentifier, header.DitherIndex), config);
                    if (!sweeps.IsAddingCompleted)
                    {
                        sweeps.TryAdd(args);
                    }
                    SweepDataUpdated?.Invoke(this, new EventPayload<ISweepDevice>(this, args));
                    sweep = new byte[config.ItsPointsPerSweep];
                    filled = 0;
                }
            }
        }

        /// <summary>
        /// Discover, challenge, settings and spectrum start, each answered by the device; any
        /// refusal or missing answer ends the handshake.
        /// </summary>
        private bool Handshake(IDeviceConfig config)
        {
            ItsDeviceState = DeviceState.PendingHandshake;
            ItsCommunicationStage = CommunicationStage.DiscoverSending;
            Send(new DISCOVER_IOS2DEV { StartOfPacket = WiPryConstants.START_OF_PACKET, Length = (byte)Marshal.SizeOf(typeof(DISCOVER_IOS2DEV)), Command = (byte)WiPryClarityCommand.DISCOVER });
            ItsCommunicationStage = CommunicationStage.DiscoverSent;
            if (!ReceiveValid(out DISCOVER_DEV2IOS discover))
            {
                return false;
            }
            ItsCommunicationStage = CommunicationStage.DiscoverAcknowledged;
            ItsSiliconId = string.Concat(discover.SiliconID.Select(b => b.ToString("X2")));
            ItsCandidate = discover.Candidate;
            var spectrumData = discover.SpectrumDataUnionDataOdd.SpectrumData[0];
            ItsAmplitudeResolutionDbm = spectrumData.LinearCurveFitSlope;
            ItsAmplitudeOffsetDbm = spectrumData.LinearCurveFitOffset;

            // The device checks the answer to its challenge. The answer is derived from a seed
            // table this code base does not hold (WiPryConstants.CHALLENGE_SEED is blank), so no
            // answer is made up here: the response goes out blank and the device's verdict stands.
            ItsCommunicationStage = CommunicationStage.ChallengeResponseSending;
            Send(new CHALLENGE_IOS2DEV
            {
                StartOfPacket = WiPryConstants.START_OF_PACKET,
                Length = (byte)Marshal.SizeOf(typeof(CHALLENGE_IOS2DEV)),
                Command = (byte)WiPryClarityCommand.CHALLENGE,
                ReservedForFutureUse = new byte[1],
                Response = new byte[16]
            });
            ItsCommunicationStage = CommunicationStage.ChallengeResponseSent;
            if (!ReceiveValid(out CHALLENGE_DEV2IOS challenge) || challenge.Acknowledgement != WiPryConstants.HEADER_DEV2IOS_RESPONSE_VALID)
            {
                ItsCommunicationStage = CommunicationStage.ChallengeResponseFailed;
                return false;
            }
            ItsCommunicationStage = CommunicationStage.ChallengeResponseAcknowledged;

            ItsCommunicationStage = CommunicationStage.SettingsSending;
            Send(ComposeSettings(config));
            ItsCommunicationStage = CommunicationStage.SettingsSent;
            if (!ReceiveValid(out SETTINGS_DEV2IOS settings) || settings.Acknowledgement != WiPryConstants.HEADER_DEV2IOS_RESPONSE_VALID)
            {
                return false;
            }
            ItsCommunicationStage = CommunicationStage.SettingsAcknowledged;

            Send(new SPECTRUM_IOS2DEV { StartOfPacket = WiPryConstants.START_OF_PACKET, Length = (byte)Marshal.SizeOf(typeof(SPECTRUM_IOS2DEV)), Command = (byte)WiPryClarityCommand.DATA_SPECTRUM });
            return true;
        }

        /// <summary>
        /// The settings packet: the sweep's start and width in MHz and its point count.
        /// </summary>
        private static SETTINGS_IOS2DEV ComposeSettings(IDeviceConfig config)
        {
            var startMhz = config.ItsStartFreqKhz / 1000f;
            var widthMhz = config.ItsStopFreqKhz / 1000f - startMhz;
            return new SETTINGS_IOS2DEV
            {
                StartOfPacket = WiPryConstants.START_OF_PACKET,
                Length = unchecked((byte)Marshal.SizeOf(typeof(SETTINGS_IOS2DEV))),
                Command = (byte)WiPryClarityCommand.SETTINGS,
                Page = Enumerable.Range(0, 16).Select(_ => new PAGE()).ToArray(),
                RadioNumPoints = config.ItsPointsPerSweep,
                Start = (ushort)Math.Round(startMhz),
                Width = (ushort)Math.Round(widthMhz),
                Band = (byte)(startMhz < 3000 ? SpectrumWiPryFrequency.TwoGHz : startMhz < 5925 ? SpectrumWiPryFrequency.FiveGHz : SpectrumWiPryFrequency.SixGHz),
                RadioNumPages = 1
            };
        }

        private void Send<T>(T packet) where T : struct
        {
            var bytes = Helper.Utils.ConvertStructureToBytes(packet);
            _libUsb.BulkTransfer(_handle, WiPryConstants.USB_ENDPOINT_OUT, bytes, bytes.Length, out _, TransferTimeoutMs);
        }

        private bool Receive(out byte[] packet)
        {
            var buffer = new byte[ReadBufferSize];
            var result = _libUsb.BulkTransfer(_handle, WiPryConstants.USB_ENDPOINT_IN, buffer, buffer.Length, out var actual, TransferTimeoutMs);
            packet = buffer.Take(actual).ToArray();
            return result == Error.Success && actual > 0;
        }

        /// <summary>
        /// Reads one reply of type T; it must be whole and begin with the start byte and the valid
        /// packet id.
        /// </summary>
        private bool ReceiveValid<T>(out T reply) where T : struct
        {
            reply = default(T);
            if (!Receive(out var packet) || packet.Length < Marshal.SizeOf(typeof(T)))
            {
                return false;
            }
            var header = FromBytes<HEADER_DEV2IOS>(packet);
            if (header.StartOfPacket != WiPryConstants.START_OF_PACKET || header.PacketID != WiPryConstants.HEADER_DEV2IOS_RESPONSE_VALID)
            {
                return false;
            }
            reply = FromBytes<T>(packet);
            return true;
        }

        private static T FromBytes<T>(byte[] bytes) where T : struct
        {
            var pinned = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(pinned.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                pinned.Free();
            }
        }
    }
}
