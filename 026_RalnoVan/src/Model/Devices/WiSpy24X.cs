/*
 * Drives a WiSpy 2.4x over the HID handle opened by UsbDevice. Open sends the current sweep
 * settings as a feature report, retrying briefly, then starts a background thread that reads
 * 64-byte packets and joins their RSSI runs into whole sweeps. MySweepSettings must hold a
 * SweepSettings24X before Open, because the configuration report and the thread's start frequency,
 * step and sweep length all come from it. Each complete sweep is raised through
 * InvokeSweepReadEvent. Close signals a shared event, waits for the thread, then closes the
 * handle.
 */
using System;
using System.IO;
using RalnoVan.WiSpy.Capabilities;
using System.Threading;
using RalnoVan.WiSpy.Windows;
using Ralnovan.Language;

namespace RalnoVan.Model.Devices
{
    /// <summary>
    /// WiSpy 2.4x, reads sweep packets from the HID device and assembles them into sweeps
    /// </summary>
    public sealed partial class WiSpy24X : UsbDevice
    {
        #region Fields (12)

        private readonly byte _myDefaultReadingsPerStep;
        private readonly HardwareVersion _myHardwareVersion;
        private readonly float _myAmplitudeResolutionDbm;
        private readonly float _myAmplitudeOffsetDbm;
        private readonly int _myMaxRssi;
        private readonly string _myName;
        /// <summary>
        /// Static, so it counts constructions across all WiSpy24X objects for the description
        /// number.
        /// </summary>
        private static int _instanceNumber;

        private Thread _dataThread;
        private readonly ManualResetEvent _closeEvent;
        /// <summary>
        /// Holds only the close event, so the read thread's wait ends early only when Close signals
        /// it.
        /// </summary>
        private readonly WaitHandle[] _events;
        private SweepSettings24X _mySweepSettings;
        private readonly IDeviceCapabilities _myDeviceCapabilities;

        #endregion Fields

        #region Constructors (1)

        public WiSpy24X(string name)
            : base(name)
        {
            Description = string.Format("WiSpy 5G @ {0}", ++_instanceNumber);
			_myDeviceCapabilities = new Capabilities24X();

            _closeEvent = new ManualResetEvent(false);
            _events = new WaitHandle[] { _closeEvent };

            _myDefaultReadingsPerStep = 6;
            _myHardwareVersion = HardwareVersion.WiSpy24X;
            _myAmplitudeResolutionDbm = 0.5f;
            _myAmplitudeOffsetDbm = -134f;
            _myMaxRssi = 255;
            _myName = Lang.T(Strings.String277);
        }

        #endregion Constructors

        #region Properties (12)

        /// <summary>
        /// This getter and the next three throw instead of returning a default.
        /// </summary>
        public override float MyDefaultStartFrequencyHz { get { throw new Exception(Lang.T(Strings.String182)); } }

        public override float MyStepSizeHz { get { throw new Exception(Lang.T(Strings.String182)); } }

        public override float MyDefaultStopFrequencyHz { get { throw new Exception(Lang.T(Strings.String182)); } }

        public override uint MyDefaultFilterBandwidthIndex { get { throw new Exception(Lang.T(Strings.String182)); } }

        public override byte MyDefaultReadingsPerStep { get { return _myDefaultReadingsPerStep; } }

        public override HardwareVersion MyHardwareVersion { get { return _myHardwareVersion; } }

        public override float MyAmplitudeResolutionDbm { get { return _myAmplitudeResolutionDbm; } }

        public override float MyAmplitudeOffsetDbm { get { return _myAmplitudeOffsetDbm; } }

        public override int MyMaxRssi { get { return _myMaxRssi; } }

        public override string MyName { get { return _myName; } }

        public override ISweepSettings MySweepSettings
        {
            get { return _mySweepSettings; }

            set
            {
                // The as cast yields null both for null and for any other settings type, so both
                // are rejected.
                SweepSettings24X old = value as SweepSettings24X;
                if (old == null)
                {
                    throw new ApplicationException(Lang.T(Strings.String269));
                }
                
                _mySweepSettings = old;
            }
        }

        public override IDeviceCapabilities MyDeviceCapabilities { get { return _myDeviceCapabilities; } }

        #endregion Properties

        #region Methods (6)

        public override void Open()
        {
            base.Open();
			int i = 0;

            // One try plus up to five retries 250 ms apart. i runs from 0 to 4 before the test
            // fails, so there are at most six calls and about 1.25 s of sleep.
            bool configured = SetConfiguration(_mySweepSettings);
			while (i++ < 5 && !configured)
			{
				Thread.Sleep(250);
				configured = SetConfiguration(_mySweepSettings);
			}

			if (configured)
			{
				// Cleared before the thread starts, since an earlier Close left it set and the
				// thread would otherwise quit at its first wait.
				_closeEvent.Reset();
				_dataThread = new Thread(this.ReadDataThreadFunc) { IsBackground = true, Priority = ThreadPriority.Highest };
				_dataThread.Start();
                Hid.HIDP_CAPS capabilities = GetDeviceCapabilities(Handle);
			}
            else
            {
			    throw new ApplicationException(Lang.T(Strings.String178));
            }
        }
        
        public override void Close()
        {
            // Signalled first so the thread leaves its loop at its next 10 ms wait. The thread
            // gets one second before being aborted, and only then is the handle closed.
            _closeEvent.Set();
            if (_dataThread != null)
            {
                if (!_dataThread.Join(1000))
                {
                    _dataThread.Abort();
                }
                _dataThread = null;
            }
            base.Close();
        }
        
		/// <summary>
		/// This thread will read packets from the device and will assemble the
		/// information from the packets into a complete sweep.
		/// </summary>
		private void ReadDataThreadFunc()
		{
			var packet = new byte[64];
			// The start frequency divided by 1000 and rounded, the same units as packet
			// frequencies. For example, 2.4e9 Hz gives 2400000.
			uint dcFreq = (uint)Math.Round(_mySweepSettings.MyStartFrequencyHz / 1000);
			uint nextFreq = dcFreq;
			uint step_size_khz = (uint)Math.Round(_mySweepSettings.MyStepSizeHz);
			var readingsPerSweep = (int)_mySweepSettings.MyReadingsPerSweep;
			var rssiArray = new byte[readingsPerSweep];
			int rssiArrayInd = 0;
            var file = new FileStream(Handle, FileAccess.Read, 4096, true);

			while (true)
			{
				// WaitAny returns 258 (WaitHandle.WaitTimeout) while the close event stays unset
				// for 10 ms. Index 0 means Close was requested, and the loop ends.
				int ready = WaitHandle.WaitAny(_events, 10, false /* ignored */);
				if (ready != 258 /* WAIT_TIMEOUT */ )
				{
					break;
				}

				int offset = 0;
				int read_bytes;
				try
				{
					// Byte 0 is set to the Command report ID before each read.
					packet[0] = 0x01;
					read_bytes = file.Read(packet, offset, packet.Length);
				}
				catch
				{
					// Any exception from the read ends the thread.
					break;
				}

				if (read_bytes > 0)
				{
					// A packet carries its frequency in bytes 1-4, an RSSI count in byte 8 and the
					// readings from byte 9. Only a packet at the expected next frequency continues
					// the current sweep.
					var freq = GetFrequency(packet);
					if (freq == nextFreq)
					{
						byte rssi_count = packet[8];
						// A count that would run past the bytes actually read drops the partial
						// sweep, and assembly waits again for a packet at the start frequency.
						if (read_bytes < 9 || rssi_count > read_bytes - 9)
						{
							nextFreq = dcFreq;
							rssiArrayInd = 0;
							continue;
						}
						// Copies no more than the space left, so the last packet of a sweep cannot
						// overrun rssiArray.
						int copy_count = Math.Min(rssi_count, readingsPerSweep - rssiArrayInd);
						Buffer.BlockCopy(packet, 9, rssiArray, rssiArrayInd, copy_count);
						rssiArrayInd += rssi_count;
						if (rssiArrayInd >= readingsPerSweep)
						{
							// A new array is made after raising the event, so the sweep handed off
							// is not overwritten by later packets.
							InvokeSweepReadEvent(new SweepData(rssiArray));
							rssiArrayInd = 0;
							rssiArray = new byte[readingsPerSweep];
							nextFreq = dcFreq;
						}
						else
						{
							// The expected frequency of the next packet. For example, freq 2400000
							// with 55 readings and step_size_khz 333 gives 2400000 + 55 * 0.333 =
							// 2400018.315, truncated to 2400018.
							nextFreq =
								(uint)(freq + rssi_count * ((float)step_size_khz / 1000));
						}
					}
					else
					{
						// Out-of-order packets and empty reads both discard the partial sweep and
						// restart at the start frequency.
						nextFreq = dcFreq;
						rssiArrayInd = 0;
					}
				}
				else
				{
					nextFreq = dcFreq;
					rssiArrayInd = 0;
				}
			}
			// Reached only after a close signal or a failed read. It disposes the stream over the
			// shared handle.
			file.Dispose();
            Console.WriteLine(Lang.T(Strings.String289));
		}

        private bool SetConfiguration(SweepSettings24X sweepSettings)
        {
            bool success = false;
            var report = sweepSettings.ToBytes;
			// Only a 17-byte settings report is sent. Byte 0 is overwritten with the Settings
			// report ID, and the settings are kept only if the device accepts them.
			if (report != null && report.Length == 17)
			{
				report[0] = 2;
				success = SetFeature(ref report);
				if (success == true)
				{
					_mySweepSettings = sweepSettings;
				}
			}
            return success;
        }
		private uint GetFrequency(byte[] packet)
		{
			// A little-endian 32-bit value from bytes 1 to 4. For example, bytes
			// 0x80,0x9F,0x24,0x00 give 0x00249F80 = 2400128.
			var freq = (uint)(packet[1] | (packet[2] << 8) | (packet[3] << 16) | (packet[4] << 24));
			return freq;
		}

        #endregion Methods

        #region Nested Types (1)

        /// <summary>
        /// These IDs match the literals written to byte 0: 0x01 before each read and 2 in the
        /// settings feature report.
        /// </summary>
        private enum ReportIds : byte
        {
            Command = 0x01,
            Settings = 0x02
        }

        #endregion Nested Types
    }
}
