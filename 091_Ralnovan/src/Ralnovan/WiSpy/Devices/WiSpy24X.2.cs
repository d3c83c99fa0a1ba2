/*
 * Drives a Wi-Spy 2.4x through a HID handle. Open sends the sweep settings as a 17-byte Settings
 * feature report, retrying on failure, then starts a background thread. That thread reads 64-byte
 * input reports, joins their amplitude chunks into one sweep by tracking the frequency each chunk
 * should start at, and raises a sweep event whenever the sweep fills. Close sets a manual-reset
 * event the thread polls, waits for the thread, aborts it if needed, and only then closes the base
 * device. ItsSweepSettings must hold a SweepSettings24X before Open, because both the
 * configuration step and the reader thread read it.
 */
using System;
using System.IO;
using System.Threading;
using RalnoVan.Diagnostics;
using RalnoVan.WiSpy.Capabilities;
using RalnoVan.WiSpy.Windows;
using static RalnoVan.WiSpy.Windows.Hid;
using RalnoVan.WiSpy.Enums;
using RalnoVan.Core.IO;
using ISweepSettings = RalnoVan.WiSpy.Interfaces.ISweepSettings;

namespace RalnoVan.WiSpy.Devices
{
	public sealed class WiSpy24X : UsbDevice
	{
		private Thread _dataThread;
		private readonly WaitHandle[] _events;
		/// <summary>
		/// Shared by every WiSpy24X and never decremented, so the first device is described as
		/// "[1]", the second as "[2]", and so on.
		/// </summary>
		private static int _instanceNumber;
		private readonly float _itsAmplitudeOffsetDbm;
		private readonly float _itsAmplitudeResolutionDbm;
		private readonly byte _itsDefaultDitherSteps;
		private readonly byte _itsDefaultDwellTime;
		private readonly byte _itsDefaultSweepConfigTag;
		private readonly IDeviceCapabilities _itsDeviceCapabilities;
		private readonly HardwareVersion _itsHardwareVersion;
		private readonly Logger _itsLogger;
		private readonly int _itsMaxRssi;
		private readonly string _itsName;
		/// <summary>
		/// The reader thread reads this once when it starts, so a later assignment does not change
		/// the start, step or length of a running sweep.
		/// </summary>
		private SweepSettings24X _itsSweepSettings;
		private readonly ManualResetEvent _closeEvent;

		public WiSpy24X(string name) : base(name)
		{
			_itsLogger = new Logger(this);
			Description = String.Format("Wi-Spy 2.4x [{0}]", ++_instanceNumber);
			_itsDeviceCapabilities = new Capabilities24X();
			_closeEvent = new ManualResetEvent(false);
			_events = new WaitHandle[]
			          {
			          	_closeEvent
			          };
			_itsDefaultDwellTime = 6;
			_itsDefaultDitherSteps = 1;
			_itsDefaultSweepConfigTag = 0;
			_itsHardwareVersion = HardwareVersion.WiSpy24X;
			_itsAmplitudeResolutionDbm = 0.5f;
			_itsAmplitudeOffsetDbm = -134.0f;
			_itsMaxRssi = 255;
			_itsName = "Wi-Spy 2.4x";
		}

		public override float ItsAmplitudeOffsetDbm
		{
			get { return _itsAmplitudeOffsetDbm; }
		}

		public override float ItsAmplitudeResolutionDbm
		{
			get { return _itsAmplitudeResolutionDbm; }
		}

		public override byte ItsDefaultDitherSteps
		{
			get { return _itsDefaultDitherSteps; }
		}

		public override byte ItsDefaultDwellTime
		{
			get { return _itsDefaultDwellTime; }
		}

		public override uint ItsDefaultFilterBandwidthIndex
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		public override float ItsDefaultStartFrequencyHz
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		public override float ItsDefaultStopFrequencyHz
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		public override byte ItsDefaultSweepConfigTag
		{
			get { return _itsDefaultSweepConfigTag; }
		}

		public override IDeviceCapabilities ItsDeviceCapabilities
		{
			get { return _itsDeviceCapabilities; }
		}

		public override HardwareVersion ItsHardwareVersion
		{
			get { return _itsHardwareVersion; }
		}

		protected override Logger ItsLogger
		{
			get { return _itsLogger; }
		}

		public override int ItsMaxRssi
		{
			get { return _itsMaxRssi; }
		}

		public override string ItsName
		{
			get { return _itsName; }
			set { }
		}

		public override float ItsStepSizeHz
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		public override ISweepSettings ItsSweepSettings
		{
			get { return _itsSweepSettings; }
			// Any other ISweepSettings type, and null, fails the cast and throws, so this setter
			// only ever stores a SweepSettings24X.
			set
			{
				var settings = value as SweepSettings24X;
				if (settings == null)
				{
					throw new ApplicationException("Invalid settings type for device.");
				}
				_itsSweepSettings = settings;
			}
		}

		public override void Close()
		{
			_closeEvent.Set();

			if (_dataThread != null)
			{
				// A Read blocked inside the loop can keep the thread past this wait. The abort is
				// then caught inside the thread, whose finally still unregisters it.
				if (!_dataThread.Join(500))
				{
					_itsLogger.Info("_dataThread failed to close normally");
					_dataThread.Abort();
				}
			}
			_dataThread = null;
			base.Close();
		}

		public override void CloseMinimal()
		{
			base.Close();
		}

		public override void Open()
		{
			base.Open();

			// SetConfiguration runs once, then the loop retries while retryCount goes from 0 to 4.
			// That makes six attempts at most, with 250 ms sleeps between them, before the
			// exception.
			int retryCount = 0;
			var rc = SetConfiguration(_itsSweepSettings);
			while (retryCount++ < 5 && !rc)
			{
				Thread.Sleep(250);
				rc = SetConfiguration(_itsSweepSettings);
			}

			if (!rc)
			{
				throw new ApplicationException("Unable to initialize device.");
			}

			// Close leaves the event set; without this reset the new thread would see it and end
			// at once.
			_closeEvent.Reset();
			if (_dataThread != null)
				_itsLogger.Warn("Second thread created");
			_dataThread = new Thread(ReadDataThreadFunc)
			              {
			              	IsBackground = true,
			              	Priority = ThreadPriority.Highest
			              };
			_dataThread.Start();

			// Ignore return value -- it is unused
			GetDeviceCapabilities(Handle);
		}

		public override void OpenMinimal()
		{
			base.Open();
		}

		private enum ReportIds : byte
		{
			Command = 0x01,
			Settings = 0x02
		} ;

		/// <summary>
		/// Reads bytes 1 to 4 as a little-endian uint. For example 0x00, 0x9F, 0x24, 0x00 gives
		/// 0x249F00 = 2400000, which is compared with the expected frequency in kHz.
		/// </summary>
		private uint GetFrequency(byte[] packet)
		{
			return packet[1] | (uint) packet[2] << 8 | (uint) packet[3] << 16 | (uint) packet[4] << 24;
		}

		private void ReadDataThreadFunc()
		{
			try
			{
				ThreadRegistry.Instance.AddThread();

				var reportBuffer = new byte[64];
				var startFrequencyKHz = (uint) Math.Round(_itsSweepSettings.MyStartFrequencyHz/1000);
				var frequencyKHz = startFrequencyKHz;
				var stepSizeHz = (uint) Math.Round(_itsSweepSettings.MyStepSizeHz);
				var readingsPerSweep = (int) _itsSweepSettings.MyReadingsPerSweep;
				var amplitudes = new byte[readingsPerSweep];
				var ampIndex = 0;
				var fStream = new FileStream(Handle, FileAccess.Read, 4096, true);

				while (WaitHandle.WaitAny(_events, 10, false) == WaitHandle.WaitTimeout)
				{
					int readBytes;
					try
					{
						reportBuffer[0] = (byte) ReportIds.Command; // Request is always on Report 1, so has to be reset after each read
						readBytes = fStream.Read(reportBuffer, 0, reportBuffer.Length);
					}
					catch (Exception ex)
					{
						_itsLogger.Warn(ex.ToString());
						break;
					}

					if (readBytes > 0)
					{
						var devFreq = GetFrequency(reportBuffer);
						// A chunk counts only if it starts exactly at the frequency expected next;
						// any other frequency throws away the partial sweep.
						if (devFreq == frequencyKHz)
						{
							var count = Math.Min((int) reportBuffer[8], readingsPerSweep - ampIndex);
							// Byte 8 holds the count of amplitudes, which start at byte 9. A count
							// that would pass the end of amplitudes is cut to the space left in
							// the sweep.
							Buffer.BlockCopy(reportBuffer, 9, amplitudes, ampIndex, count);
							// With 256 readings per sweep, ampIndex at 250 and a count byte of 10,
							// only 6 bytes are copied and ampIndex reaches 256, completing the
							// sweep.
							ampIndex += count;

							if (ampIndex >= readingsPerSweep)
							{
								InvokeSweepReadEvent(new SweepData(amplitudes));
								ampIndex = 0;
								// A fresh array keeps the next sweep from writing into the one
								// just handed to SweepData.
								amplitudes = new byte[readingsPerSweep];
								frequencyKHz = startFrequencyKHz;
							}
							else
							{
								// Advances by count steps in kHz and truncates. At 2400000 kHz
								// with 10 readings and a 372925 Hz step this gives 2400000 +
								// 3729.25, so the next chunk must report 2403729.
								frequencyKHz = (uint) (devFreq + count*((float) stepSizeHz/1000));
							}
						}
						else
						{
							frequencyKHz = startFrequencyKHz;
							ampIndex = 0;
						}
					}
					else
					{
						frequencyKHz = startFrequencyKHz;
						ampIndex = 0;
					}
				}
				fStream.Dispose();
				_itsLogger.Info("WiSpy24x - Data thread terminating");
			}
			catch (ThreadAbortException)
			{}
			finally
			{
				ThreadRegistry.Instance.RemoveThread();
			}
		}

		/// <summary>
		/// Overwrites byte 0 with the Settings report ID. Returns true only when ToBytes yields
		/// exactly 17 bytes and SetFeature accepts them, and only then makes these settings
		/// current.
		/// </summary>
		private bool SetConfiguration(SweepSettings24X sweepSettings)
		{
			var settingsSet = false;
			var buffer = sweepSettings.ToBytes;

			if (buffer != null && buffer.Length == 17)
			{
				buffer[0] = (byte) ReportIds.Settings;

				settingsSet = SetFeature(ref buffer);

				if (settingsSet)
				{
					_itsSweepSettings = sweepSettings;
				}
			}

			return settingsSet;
		}
	}
}
