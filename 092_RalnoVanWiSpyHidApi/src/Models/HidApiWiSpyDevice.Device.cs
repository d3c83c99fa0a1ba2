using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Extensions;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using RalnoVan.WiSpy.Services;

namespace RalnoVan.WiSpy.HidApi.Models
{
    /// <summary>
    /// A Wi-Spy reached through hidapi: commands go out as feature reports, sweep packets come in
    /// as input reports and are handed to the sweep processor of the range being scanned.
    /// </summary>
    public partial class HidApiWiSpyDevice
    {
        private const int ReadTimeoutMs = 100;

        private readonly HidDevice _hidDevice;
        private Task _scanTask;

        public HidApiWiSpyDevice(DeviceIdentifier deviceIdentifier, HidDevice hidDevice)
            : base(deviceIdentifier)
        {
            hidDevice.ThrowIfNull(nameof(hidDevice));
            _hidDevice = hidDevice;
        }

        /// <summary>Identifier under which the monitor knows the device.</summary>
        public static DeviceIdentifier GetIdentifierFor(ISweepDevice device)
        {
            return device.ItsDeviceIdentifier;
        }

        public override void StartScanningAsync(BlockingCollection<SweepDataEventArgs> sweepDataBlockingCollection, bool forceStart = false)
        {
            base.StartScanningAsync(sweepDataBlockingCollection, forceStart);

            var processor = CurrentSweepProcessor;
            var config = CurrentDeviceConfig;
            _scanTask = Task.Run(() => Scan(config, processor, ScanCancellationTokenSource.Token));
        }

        public override void Close()
        {
            TryCancellingScanTokenSource();
            _scanTask?.Wait(ReadTimeoutMs * 10);

            if (_hidDevice.IsOpen())
            {
                _hidDevice.Close();
            }

            base.Close();
        }

        protected override bool SendCommand(WiSpyCommand command)
        {
            return _hidDevice.SendFeatureReport(command.ItsPacket) >= 0;
        }

        /// <summary>
        /// Configures the device, starts its sweep and feeds each report it sends to the processor
        /// until scanning stops or a read fails.
        /// </summary>
        private void Scan(DeviceConfig config, WiSpySweepProcessor processor, CancellationToken token)
        {
            if (config == null || !Configure(config) || !SendCommand(config.ItsDefaultStartSweepCommand))
            {
                RaiseDeviceConfigFailEvent(this);
                return;
            }

            while (!token.IsCancellationRequested)
            {
                int read = _hidDevice.Read(out byte[] report, WiSpySweepReport.ItsByteSize, ReadTimeoutMs);
                if (read < 0)
                {
                    Trace.TraceWarning("Read failed on {0}: {1}", ItsDeviceIdentifier, _hidDevice.Error());
                    return;
                }

                if (read == 0)
                {
                    continue;
                }

                processor.ProcessRawSweep(report.ToStruct<WiSpySweepReport>());
            }
        }
    }
}
