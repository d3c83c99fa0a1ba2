/*
 * Describes the Wi-Spy DBx model on the WiSpyV3 base. The constructor sets each per-model constant
 * once, and every override returns that stored value without further work.
 */
using RalnoVan.Diagnostics;
using RalnoVan.WiSpy.Capabilities;
using RalnoVan.WiSpy.Enums;

namespace RalnoVan.WiSpy.Devices
{
	public sealed class WiSpyDBx : WiSpyV3
	{
		private readonly float _itsAmplitudeOffsetDbm;
		private readonly float _itsAmplitudeResolutionDbm;
		private readonly byte _itsDefaultDitherSteps;
		private readonly byte _itsDefaultDwellTime;
		private readonly uint _itsDefaultFilterBandwidthIndex;
		private readonly float _itsDefaultStartFrequencyHz;
		private readonly float _itsDefaultStopFrequencyHz;
		private readonly byte _itsDefaultSweepConfigTag;
		protected IDeviceCapabilities _itsDeviceCapabilities;
		private readonly HardwareVersion _itsHardwareVersion;
		private readonly Logger _itsLogger;
		private readonly int _itsMaxRssi;
		private readonly string _itsName;
		private readonly float _itsStepSizeHz;

		/// <summary>
		/// The HardwareVersion passed in is kept as given, so one class can serve more than one
		/// version value.
		/// </summary>
		public WiSpyDBx(string path, HardwareVersion myHardwareVersion) : base(path)
		{
			_itsLogger = new Logger(this);
			_itsDeviceCapabilities = new CapabilitiesDbx();
			_itsDefaultStartFrequencyHz = 2.4e9f;
			// The stop frequency below is stored as 2495095808 Hz. The product 255 × 372925 =
			// 95095875 first rounds to 95095872, and the sum then rounds to the nearest multiple
			// of 256.
			_itsStepSizeHz = 372.925e3f;
			// 2.4e9 + 255 × 372925 ≈ 2495095875 Hz; float precision near 2.4e9 rounds it to a
			// multiple of 256 Hz.
			_itsDefaultStopFrequencyHz = _itsDefaultStartFrequencyHz + 255*_itsStepSizeHz;
			_itsDefaultFilterBandwidthIndex = 3;
			// A dwell time of 6 matches WiSpy24X, while WiSpy24X2 and WiSpyDBx2 on the WiSpyV4
			// base default to 100.
			_itsDefaultDwellTime = 6;
			_itsDefaultDitherSteps = 1;
			_itsDefaultSweepConfigTag = 0;
			_itsHardwareVersion = myHardwareVersion;
			_itsAmplitudeResolutionDbm = 0.5f;
			_itsAmplitudeOffsetDbm = -134.0f;
			_itsMaxRssi = 255;
			_itsName = "Wi-Spy DBx";
			// Uses the inherited _instanceNumber, pre-incremented, so a counter at 0 gives "Wi-Spy
			// DBx [1]".
			Description = string.Format("{0} [{1}]", _itsName, ++_instanceNumber);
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
			get { return _itsDefaultFilterBandwidthIndex; }
		}

		public override float ItsDefaultStartFrequencyHz
		{
			get { return _itsDefaultStartFrequencyHz; }
		}

		public override float ItsDefaultStopFrequencyHz
		{
			get { return _itsDefaultStopFrequencyHz; }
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
			// The assigned value is discarded; ItsName always returns "Wi-Spy DBx".
			set { }
		}

		public override float ItsStepSizeHz
		{
			get { return _itsStepSizeHz; }
		}
	}
}
