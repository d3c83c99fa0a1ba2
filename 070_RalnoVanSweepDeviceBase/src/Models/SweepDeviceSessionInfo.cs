using System;
using System.Collections.Generic;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.WiSpy.Enums;
using HardwareVersion = RalnoVan.WiSpy.Enums.HardwareVersion;

namespace RalnoVan.SweepDeviceBase.Models
{
    /// <summary>
    /// Session information for a sweep device.
    /// </summary>
    public partial class SweepDeviceSessionInfo : ISessionInfo
    {
        #region Properties

        /// <summary>
        /// Never assigned in the shown code, so GetHashCode hashes only the key while Equals
        /// compares the derived name as well.
        /// </summary>
        private readonly string ItsNameField;

        private readonly int ItsKeyField;

        public virtual float ItsAmplitudeOffsetDbm { get; set; }

        public virtual float ItsAmplitudeResolutionDbm { get; set; }

        public virtual int ItsDataCeiling { get; set; }

        public DataModelType ItsDataModelType { get; set; } = DataModelType.Json;

        public string ItsDeviceId { get; set; }

        public virtual string ItsDeviceName { get; set; }

        public virtual TimeSpan ItsDuration { get; set; }

        public virtual DateTime? ItsEndTime { get; set; }

        public virtual int ItsExpectedNoiseFloorRssi { get; set; }

        /// <summary>
        /// Get the frequency range.
        /// </summary>
        public string ItsFrequencyRange => $"{(int)ItsMinFrequencyMhz} - {(int)ItsMaxFrequencyMhz} MHz";

        /// <summary>
        /// Converts the step in hertz to megahertz, e.g. 500000 Hz gives 0.5 MHz; zero makes
        /// MhzToStepIndex divide by zero.
        /// </summary>
        public virtual float ItsFrequencyResolutionMhz => ItsStepSizeHz / 1e6f;

        public virtual HardwareVersion ItsHardwareVersion { get; set; }

        public virtual int ItsKey => ItsKeyField;

        public virtual bool ItsLiveFlag { get; set; }

        /// <summary>
        /// Amplitude of the top raw reading, e.g. offset -134 dBm, resolution 0.5 and ceiling 255
        /// give -6.5 dBm.
        /// </summary>
        public virtual float ItsMaxAmplitudeDbm => ItsAmplitudeOffsetDbm + (ItsDataCeiling * ItsAmplitudeResolutionDbm);

        /// <summary>
        /// Counts all ItsReadingsPerSweep steps past the start, e.g. 2400000 kHz, 100 readings and
        /// 500000 Hz steps give 2450 MHz; the NULL session counts one step fewer.
        /// </summary>
        public virtual float ItsMaxFrequencyMhz => (ItsStartingFrequencyKhz + ItsReadingsPerSweep * ItsStepSizeHz / 1e3f) / 1e3f;

        private int ItsMaxRssiField;

        public virtual int ItsMaxRssi
        {
            get => ItsMaxRssiField;
            // Values above 255 are clamped to 255; values below zero are kept as given.
            set => ItsMaxRssiField = value > 255 ? 255 : value;
        }

        public virtual float ItsMinFrequencyMhz => ItsStartingFrequencyKhz / 1e3f;

        public string ItsName
        {
            // Prefers the session name, then the setting name, then the device name; an empty
            // string counts as missing at each step.
            get => !string.IsNullOrEmpty(ItsSessionName) ? ItsSessionName : !string.IsNullOrEmpty(ItsSettingName) ? ItsSettingName : ItsDeviceName;
            // Assignments are ignored because the name is always derived.
            set { }
        }

        public List<Note> ItsNotes { get; set; }

        public virtual int ItsReadingsPerSweep { get; set; }

        public virtual float[] ItsRssiToAmpLookupTable { get; private set; }

        public virtual double[] ItsRssiToPowerLookupTable { get; private set; }

        public string ItsSerialNumber { get; set; }

        public string ItsSessionName { get; set; }

        public string ItsSettingName { get; set; }

        public virtual float ItsStartingFrequencyKhz { get; set; }
        public virtual DateTime ItsStartTime { get; set; }

        public virtual float ItsStepSizeHz { get; set; }

        public virtual int ItsSweepCount { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SweepDeviceSessionInfo"/> class.
        /// </summary>
        public SweepDeviceSessionInfo()
        {
            // Goes to the ignored setter, so this has no effect on ItsName.
            ItsName = string.Empty;
            // An open session reports the largest possible end time rather than null.
            ItsEndTime = DateTime.MaxValue;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SweepDeviceSessionInfo"/> class.
        /// </summary>
        public SweepDeviceSessionInfo(int key) : this()
        {
            ItsKeyField = key;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Device name comes first so the lookup tables are built against the final device
        /// settings; call this again after the amplitude settings change.
        /// </summary>
        public void Initialize()
        {
            UpdateDeviceName();
            UpdateRssiToAmpLookup();
        }

        /// <summary>
        /// Convert a hz range in Mhz to a step index.
        /// </summary>
        /// <param name="mhz">The frequency in MHz.</param>
        public int MhzToStepIndex(float mhz)
        {
            // Rounds to the nearest step, e.g. 2410.3 MHz with minimum 2400 and resolution 0.5
            // gives index 21; frequencies below the minimum give negative indexes that are not
            // clamped.
            return (int)Math.Round((mhz - ItsMinFrequencyMhz) / ItsFrequencyResolutionMhz);
        }

        /// <summary>
        /// Updates the name of the device based on the hardware version/
        /// If no hardware version is available, the name is left unchanged.
        /// </summary>
        private void UpdateDeviceName()
        {
            // for old WiSpy sensors that may not have DB-24/DB-25/DB-245 in their firmware.
            bool isHardwareVersionSet = !(ItsHardwareVersion == HardwareVersion.Unknown);

            // Unknown hardware leaves any name already set, such as one read from older firmware,
            // in place.
            if (!isHardwareVersionSet)
                return;

            switch (ItsHardwareVersion)
            {
                case HardwareVersion.Wispy24x:
                case HardwareVersion.Wispy24x_2:
                    ItsDeviceName = "WiSpy 2dx";
                    break;

                case HardwareVersion.Wispy24i:
                case HardwareVersion.Wispy24i_2:
                    ItsDeviceName = "WiSpy 2dBm";
                    break;

                case HardwareVersion.Wispy2400i:
                    ItsDeviceName = "WiSpy 2400i";
                    break;

                case HardwareVersion.Wispy2400x:
                    ItsDeviceName = "WiSpy 2400x";
                    break;

                case HardwareVersion.Wispy900x:
                    ItsDeviceName = "WiSpy 900x";
                    break;

                case HardwareVersion.Wispy950x:
                    ItsDeviceName = "WiSpy 900x-A";
                    break;

                case HardwareVersion.Wispy245x:
                    ItsDeviceName = "WiSpy 2450x";
                    break;

                case HardwareVersion.Wispy2G4i:
                case HardwareVersion.WispyChromeCDMA:
                    ItsDeviceName = "WiSpy 2.4n";
                    break;

                case HardwareVersion.Unknown:
                default:
                    break;
            }
        }

        /// <summary>
        /// UpdateRssiToAmpLookup has to be called when any of the following attributes of the class changes:
        /// ItsAmplitudeOffsetDbm
        /// ItsAmplitudeResolutionDbm
        /// ItsDataCeiling
        /// </summary>
        private void UpdateRssiToAmpLookup()
        {
            int i;
            double RRSItoAmp, AmptodB, MWatts;

            // Holds ItsDataCeiling + 2 entries so indexes 0 through ItsDataCeiling + 1 can be
            // looked up; a negative ceiling below -2 makes the allocation throw.
            this.ItsRssiToAmpLookupTable = new float[ItsDataCeiling + 2];
            this.ItsRssiToPowerLookupTable = new double[ItsDataCeiling + 2];

            for (i = 0; i < this.ItsRssiToAmpLookupTable.Length; i++)
            {
                // Linear map from raw reading to dBm, e.g. index 10 with resolution 0.5 and offset
                // -134 gives -129 dBm.
                RRSItoAmp = (ItsAmplitudeResolutionDbm * i) + ItsAmplitudeOffsetDbm;
                AmptodB = RRSItoAmp / 10f; //divide by 10 per dB conversion formula
                // dBm to milliwatts, e.g. -30 dBm gives 10^-3 = 0.001 mW.
                MWatts = Math.Pow(10, AmptodB);
                
                this.ItsRssiToAmpLookupTable[i] = (float)RRSItoAmp;
                this.ItsRssiToPowerLookupTable[i] = MWatts;
            }
        }

        #region Equality Members

        /// <summary>
        /// Determines if this object is equal to another session device object.
        /// Two session objects are equal if they have the same name and key.
        /// </summary>
        protected bool Equals(SweepDeviceSessionInfo other)
        {
            // The name used here is the derived one, so renaming the session or setting changes
            // equality.
            return string.Equals(ItsName, other.ItsName) && this.ItsKey == other.ItsKey;
        }

        /// <summary>
        /// Determines if an object is equal to another object.
        /// </summary>
        /// <param name="obj">Object to compare to this object.</param>
        /// <returns><c>true</c> if the object is equal to another object, otherwise <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type match keeps a NullSessionInfo from equalling a plain session with the
            // same name and key.
            if (obj.GetType() != this.GetType()) return false;

            return Equals((SweepDeviceSessionInfo)obj);
        }

        /// <summary>
        /// Gets the hashcode for the object.
        /// </summary>
        /// <returns>Hashcode for object.</returns>
        public override int GetHashCode()
        {
            // Uses the backing fields, not the overridable properties, so NULL hashes by its field
            // key rather than its overridden key of -1.
            return (ItsNameField != null ? ItsNameField.GetHashCode() : 0) * 397 ^ ItsKeyField;
        }

        /// <summary>
        /// Shared placeholder for places that need a session before a real one exists; one instance
        /// serves every caller.
        /// </summary>
        public static readonly SweepDeviceSessionInfo NULL = new NullSessionInfo();

        /// <summary>
        /// Fixed read-only values; setters inherited from the base still compile, but overridden
        /// getters ignore them.
        /// </summary>
        internal class NullSessionInfo : SweepDeviceSessionInfo
        {
            #region Public Properties

            /// <summary>
            /// With the 0.5 resolution and ceiling of 255 this gives a maximum amplitude of 128
            /// dBm.
            /// </summary>
            public override float ItsAmplitudeOffsetDbm => 0.5f;

            public override float ItsAmplitudeResolutionDbm => 0.5f;

            public override int ItsDataCeiling => 255;

            public override string ItsDeviceName => "NULL";

            public override TimeSpan ItsDuration => TimeSpan.Zero;

            public override int ItsExpectedNoiseFloorRssi => 0;

            public override float ItsFrequencyResolutionMhz => ItsStepSizeHz / 1e6f;

            public override HardwareVersion ItsHardwareVersion => HardwareVersion.Unknown;

            public override int ItsKey => -1;

            public override bool ItsLiveFlag => false;

            public override float ItsMaxAmplitudeDbm => ItsAmplitudeOffsetDbm + (ItsDataCeiling * ItsAmplitudeResolutionDbm);

            /// <summary>
            /// With one reading per sweep the maximum equals the minimum, 2.5 MHz.
            /// </summary>
            public override float ItsMaxFrequencyMhz => (ItsStartingFrequencyKhz + (ItsReadingsPerSweep - 1) * ItsStepSizeHz / 1e3f) / 1e3f;

            public override int ItsMaxRssi => 255;

            public override float ItsMinFrequencyMhz => this.ItsStartingFrequencyKhz / 1e3f;

            public override int ItsReadingsPerSweep => 1;

            public override float ItsStartingFrequencyKhz => 2500f; 

            public override DateTime ItsStartTime => new DateTime(2015, 1, 1, 0, 0, 0, 0);

            public override float ItsStepSizeHz => 500; //in 500 Hz steps

            public override int ItsSweepCount => 0;

            #endregion Public Properties
        }

        #endregion Equality Members
        #endregion Public Methods
    }
}
