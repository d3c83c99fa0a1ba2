/*
 * Holds a primary sweep configuration and an optional secondary ("ping-pong") one in a two-slot
 * list, and switches the device between them. StartScanningAsync builds one sweep processor per
 * slot, both feeding one shared blocking collection, and creates the cancellation source. Derived
 * classes supply SendCommand and run the scan loop, calling SwitchConfigurationsIfPingPonging to
 * flip slots and ShouldStopScanning to poll for cancellation. The ping-pong config must be set
 * before scanning starts, because the secondary processor is only created if ping-pong is enabled
 * at that moment. Equality and hashing follow the device identifier alone.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Extensions;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Services;

namespace RalnoVan.WiSpy.Models
{
    /// <summary>Deals with sweep configurations and processing</summary>
    public abstract partial class WiSpyDevice : ISweepDevice
    {
        protected const int SLEEP_BETWEEN_SCANS = 100;
        /// <summary>
        /// Slot indexes into both itsConfigs and itsSweepProcessors, so the two lists must stay
        /// index-aligned.
        /// </summary>
        protected const int PRIMARY_RANGE = 0;
        protected const int SECONDARY_RANGE = 1;

        /// <summary>
        /// Slot currently driving the device; toggled between 0 and 1 only while ping-pong is
        /// enabled.
        /// </summary>
        int itsRangeIndex;
        private bool itsPingPongIsEnabled = false;
        /// <summary>used to track when the config is set to null (i.e. the user wants to stop scanning)</summary>
        private bool itsConfigIsNull;
        protected DeviceConfig CurrentDeviceConfig;
        /// <summary>
        /// Always two entries after Initialize; the secondary slot holds null until a ping-pong
        /// config is assigned.
        /// </summary>
        private List<IDeviceConfig> itsConfigs;
        private List<IDeviceConfig> itsConfigsBackup;

        protected WiSpySweepProcessor CurrentSweepProcessor;
        List<WiSpySweepProcessor> itsSweepProcessors;
        protected CancellationTokenSource ScanCancellationTokenSource = null;

        /// <summary>Uniquely identifies the device</summary>
        /// <remarks>For BLE, includes the DeviceId and the BLE adapter</remarks>
        protected DeviceIdentifier DeviceIdentifier;

        public event EventHandler<EventPayload<ISweepDevice>> SweepDeviceConfigFailHandler;

        /// <summary>
        /// Fixed offset and step for amplitude values: a raw value of 40 maps to -110 + 40 × 0.5 =
        /// -90 dBm.
        /// </summary>
        public float ItsAmplitudeOffsetDbm => -110;

        public float ItsAmplitudeResolutionDbm => .5F;

        public IDeviceConfig ItsDeviceConfig
        {
            get => itsConfigs[PRIMARY_RANGE];
            set
            {
                // The value is cast with 'as', so a config that is not a DeviceConfig is stored as
                // null.
                itsConfigs[PRIMARY_RANGE] = value as DeviceConfig;

                // The flag latches: once a null config has been assigned, later assignments leave
                // it true.
                if (itsConfigIsNull)
                {
                    return;
                }

                itsConfigIsNull = value == null;
            }
        }

        public IDeviceConfig ItsPingPongConfig
        {
            get => itsConfigs[SECONDARY_RANGE];
            set
            {
                // Assigning null disables ping-pong, so SwitchConfigurationsIfPingPonging stops
                // toggling.
                itsPingPongIsEnabled = value != null;
                itsConfigs[SECONDARY_RANGE] = value;
            }
        }

        public DeviceIdentifier ItsDeviceIdentifier => DeviceIdentifier;

        protected WiSpyDevice(DeviceIdentifier deviceIdentifier)
        {
            // Fails before Initialize, which needs the identifier to build the default config.
            deviceIdentifier.ThrowIfNull(nameof(deviceIdentifier));
            DeviceIdentifier = deviceIdentifier;

            Initialize();
        }

        protected bool Configure(DeviceConfig config)
        {
            return SendCommand(config.ItsDefaultConfigCommand);
        }

        protected abstract bool SendCommand(WiSpyCommand command);

        public override bool Equals(object obj)
        {
            var result = true;
            if (obj == null || obj.GetType() != GetType())
            {
                result = false;
            }

            if (result)
            {
                result = Equals((WiSpyDevice)obj);
            }

            return result;
        }

        protected bool Equals(WiSpyDevice other)
        {
            return ItsDeviceIdentifier.Equals(other.ItsDeviceIdentifier);
        }

        public override int GetHashCode()
        {
            return ItsDeviceIdentifier.GetHashCode();
        }

        /// <summary>Initializes sweep configurations and processors</summary>
        protected void Initialize()
        {
            itsPingPongIsEnabled = false;

            itsConfigs = new List<IDeviceConfig>
            {
                DeviceConfigFactory.GenerateDefaultConfig(DeviceIdentifier),
                null // as a convenience to simplify logic, adding a null secondary range, will be replaced when present
            };

            // itsRangeIndex is still 0 on first construction, so this picks the primary default
            // config.
            CurrentDeviceConfig = itsConfigs[itsRangeIndex] as DeviceConfig;

            // Backups copy only frequency, point, filter, step and dwell values into
            // DeviceConfigAuto instances; a null secondary gives a null backup.
            ConfigureBackupConfigs();

            itsRangeIndex = PRIMARY_RANGE;
        }

        /// <summary>Initializes the sweep processors given a BlockingCollection</summary>
        /// <param name="sweepDataBlockingCollection"></param>
        protected virtual void InitializeSweepProcessors(BlockingCollection<SweepDataEventArgs> sweepDataBlockingCollection)
        {
            itsSweepProcessors = new List<WiSpySweepProcessor>
            {
                new WiSpySweepProcessor(itsConfigs[PRIMARY_RANGE], sweepDataBlockingCollection),
                itsPingPongIsEnabled ? new WiSpySweepProcessor(itsConfigs[SECONDARY_RANGE], sweepDataBlockingCollection) : null
            };

            // Every new scan starts on the primary range, whatever slot the previous scan ended
            // on.
            itsRangeIndex = PRIMARY_RANGE;

            CurrentDeviceConfig = itsConfigs[itsRangeIndex] as DeviceConfig;
            CurrentSweepProcessor = itsSweepProcessors[itsRangeIndex];
        }

        protected virtual bool ShouldStopScanning()
        {
            // True before the first StartScanningAsync, while no token source exists yet.
            return ScanCancellationTokenSource == null || ScanCancellationTokenSource.IsCancellationRequested;
        }

        /// <summary>Prepare the device to start sweeping and adding data to the blocking collection</summary>
        /// <param name="sweepDataBlockingCollection">External collection to which sweep data is added</param>
        /// <param name="forceStart">in some net 4.7 libusb situations, an error is throw for some devices if you attempt to issue a sync command - so I want to start scanning asynchronously.</param>
        public virtual void StartScanningAsync(BlockingCollection<SweepDataEventArgs> sweepDataBlockingCollection, bool forceStart = false)
        {
            InitializeSweepProcessors(sweepDataBlockingCollection);
            // Created after the processors so ShouldStopScanning stays true until they are ready.
            ScanCancellationTokenSource = new CancellationTokenSource();
        }

        /// <summary>Stop the scanning process</summary>
        public virtual void StopScanning()
        {
            TryCancellingScanTokenSource();

            Trace.TraceInformation("StopScanning for {0}", ItsDeviceIdentifier);
        }

        public virtual void Close()
        {
            Trace.TraceInformation("Close Device {0}", ItsDeviceIdentifier);
        }

        protected virtual bool SwitchConfigurationsIfPingPonging()
        {
            if (!itsPingPongIsEnabled)
            {
                // Without ping-pong the current configuration stays in place, and this counts as
                // success.
                return true;
            }

            // Example: index 0 becomes 1, and the next call sets it back to 0.
            itsRangeIndex = itsRangeIndex == PRIMARY_RANGE ? SECONDARY_RANGE : PRIMARY_RANGE;

            CurrentDeviceConfig = itsConfigs[itsRangeIndex] as DeviceConfig;

            // A null slot reports success but leaves CurrentDeviceConfig null and
            // CurrentSweepProcessor unchanged.
            if (CurrentDeviceConfig == null)
            {
                return true;
            }

            CurrentSweepProcessor = itsSweepProcessors[itsRangeIndex];

            // The device is reconfigured first, and sweeping is restarted only if that command
            // succeeded.
            if (Configure(CurrentDeviceConfig))
            {
                return SendCommand(CurrentDeviceConfig.ItsDefaultStartSweepCommand);
            }

            return false;
        }

        protected virtual void TryCancellingScanTokenSource()
        {
            // Happens when StopScanning is called before any StartScanningAsync.
            if (ScanCancellationTokenSource == null)
            {
                Trace.TraceWarning("Unable to cancel CancellationTokenSource for {0}", ItsDeviceIdentifier);
                return;
            }

            if (ScanCancellationTokenSource.Token.CanBeCanceled)
            {
                ScanCancellationTokenSource.Cancel();
            }
        }

        private void ConfigureBackupConfigs()
        {
            itsConfigsBackup = new List<IDeviceConfig>
            {
                ConfigureBackupConfig(itsConfigs[PRIMARY_RANGE]),
                ConfigureBackupConfig(itsConfigs[SECONDARY_RANGE])
            };
        }

        private IDeviceConfig ConfigureBackupConfig(IDeviceConfig one)
        {
            if (one == null)
            {
                return null;
            }

            // Builds a fresh object so later edits to the live config do not change the backup.
            var backup = new DeviceConfigAuto
            {
                ItsStartFreqHz = one.ItsStartFreqHz,
                ItsStopFreqHz = one.ItsStopFreqHz,
                ItsPointsPerSweep = one.ItsPointsPerSweep,
                ItsFilterBwHz = one.ItsFilterBwHz,
                ItsStepSizeHz = one.ItsStepSizeHz,
                ItsDwellTime = one.ItsDwellTime
            };

            return backup;
        }

        protected virtual void RaiseDeviceConfigFailEvent(ISweepDevice device)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot make it null.
            var handler = SweepDeviceConfigFailHandler;
            if (handler != null)
            {
                handler(this, new EventPayload<ISweepDevice>(device));
            }
        }

    }
}
