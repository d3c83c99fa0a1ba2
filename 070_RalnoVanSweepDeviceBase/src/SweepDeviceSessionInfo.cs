/*
 * Holds the metadata of a sweep session behind ISessionInfo: key, device identity, frequency
 * bounds, amplitude scaling, RSSI lookup tables, timing and sweep count. Most members are plain
 * accessors over private fields, and many are virtual so that a nested null-object subclass can
 * override their getters with fixed empty values. A single static NULL instance of that subclass
 * gives callers an empty session object with key -1. A few values have only getters over mutable
 * fields, and the name comes from a readonly field whose setter refuses writes.
 */
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.WiSpy.Enums;
using HardwareVersion = RalnoVan.WiSpy.Enums.HardwareVersion;
using System;
using System.Collections.Generic;

namespace RalnoVan.SweepDeviceBase
{
    public class SweepDeviceSessionInfo : ISessionInfo
    {
        /// <summary>
        /// Built once by the static initializer, so every reference to NULL is the same
        /// NullSweepDeviceSessionInfo. An identity check against it tells the empty session apart
        /// from a real one, and writes through its setters that are not overridden change this one
        /// shared object.
        /// </summary>
        public static readonly SweepDeviceSessionInfo NULL = new NullSweepDeviceSessionInfo();

        #region NULL object stuff

        /// <summary>
        /// Derives from the outer class and overrides its virtual getters with fixed values: zeros,
        /// an empty string, UNKNOWN version and a minimum start time. Where the base property also
        /// has a setter, only the getter is overridden, so a set still stores into the base field
        /// while reads keep returning the fixed value. Members not overridden here, such as
        /// ItsDeviceId, ItsSessionName, ItsNotes and ItsEndTime, read the base fields as usual.
        /// </summary>
        internal class NullSweepDeviceSessionInfo : SweepDeviceSessionInfo
        {
            public override int ItsKey
            {
                // Returns a fixed -1 instead of reading the readonly _itsKey field.
                get { return -1; }
            }

            public override float ItsAmplitudeOffsetDbm { get { return 0; } }

            public override float ItsAmplitudeResolutionDbm { get { return 0; } }

            public override int ItsDataCeiling { get { return 0; } }

            public override string ItsDeviceName { get { return ""; } }

            public override TimeSpan ItsDuration { get { return new TimeSpan(0); } }

            public override int ItsExpectedNoiseFloorRssi { get { return 0; } }

            public override float ItsFrequencyResolutionMhz { get { return 0; } }

            public override HardwareVersion ItsHardwareVersion { get { return HardwareVersion.UNKNOWN; } }

            public override bool ItsLiveFlag { get { return false; } }

            /// <summary>
            /// Returns 1, while the other numeric getters here return 0.
            /// </summary>
            public override float ItsMaxAmplitudeDbm { get { return 1; } }

            public override float ItsMaxFrequencyMhz { get { return 0; } }

            public override int ItsMaxRssi { get { return 0; } }

            public override float ItsMinFrequencyMhz { get { return 0; } }

            public override int ItsReadingsPerSweep { get { return 0; } }

            /// <summary>
            /// Each read builds a new zero-length array, so indexing it with any RSSI throws, and
            /// no two reads share an array.
            /// </summary>
            public override float[] ItsRssiToAmpLookupTable { get { return new float[] {}; } }

            public override double[] ItsRssiToPowerLookupTable { get { return new double[] { }; } }

            public override float ItsStartingFrequencyKhz { get { return 0; } }

            /// <summary>
            /// new DateTime(0) equals DateTime.MinValue, just as new TimeSpan(0) above equals
            /// TimeSpan.Zero.
            /// </summary>
            public override DateTime ItsStartTime { get { return new DateTime(0); } }

            public override float ItsStepSizeHz { get { return 0; } }

            public override int ItsSweepCount { get { return 0; } }
        }

        #endregion

        #region SessionFile Interface 

        #region immutable properties
        /// <summary>
        /// Backs ItsName; being readonly, it can be assigned only during construction.
        /// </summary>
        private readonly String _itsCommunityString;
        private DataModelType _dataModelType;
        /// <summary>
        /// Readonly backing for ItsKey, fixed once the object is constructed.
        /// </summary>
        private readonly int _itsKey;
        #endregion

        #region mutable state

        private int _itsDataCeiling;
        private float _itsMaxAmplitudeDbm;
        private float _itsMaxFrequencyMhz;
        private int _itsMaxRssi;
        private string _itsDeviceId;
        private String _itsDeviceName;
        private String _itsSettingName;
        private String _itsSessionName;
        private TimeSpan _itsDuration;
        /// <summary>
        /// Nullable, so a session can lack an end time, while ItsStartTime, a plain DateTime,
        /// always holds some value.
        /// </summary>
        private DateTime? _itsEndTime;
        private int _itsExpectedNoiseFloorRssi;

        private HardwareVersion _itsDeviceVersion;
        private bool _itsLiveFlag;

        private List<Note> _itsNotes;
        private int _itsReadingsPerSweep;

        private float[] _itsRssiToAmpLookupTable;

        private double[] _itsRssiToPowerLookupTable;

        private string _itsSerialNumber;
        private float _itsFrequencyResolutionMhz;
        private float _itsMinFrequencyMhz;
        private DateTime _itsStartTime;
        /// <summary>
        /// total number of sweeps from start
        /// </summary>
        private int _itsSweepCount;

        #endregion

        /// <summary>
        /// Virtual auto-properties; the null object overrides only their getters.
        /// </summary>
        public virtual float ItsAmplitudeOffsetDbm { get; set; }

        public virtual float ItsAmplitudeResolutionDbm { get; set; }

        public virtual int ItsDataCeiling
        {
            get { return _itsDataCeiling; }
            set { _itsDataCeiling = value; }
        }

        public DataModelType ItsDataModelType
        {
            get { return _dataModelType; }
            set { _dataModelType = value; }
        }
        public string ItsDeviceId
        {
            get { return _itsDeviceId; }
            set { _itsDeviceId = value; }
        }
        public virtual string ItsDeviceName
        {
            get { return _itsDeviceName; }
            set { _itsDeviceName = value; }
        }

        public virtual TimeSpan ItsDuration
        {
            get { return _itsDuration; }
            set { _itsDuration = value; }
        }

        public virtual DateTime? ItsEndTime
        {
            get { return _itsEndTime; }
            set { _itsEndTime = value; }
        }

        public virtual int ItsExpectedNoiseFloorRssi
        {
            get { return _itsExpectedNoiseFloorRssi; }
            set { _itsExpectedNoiseFloorRssi = value; }
        }

        public String ItsFrequencyRange
        {
            // Converts both MHz bounds to kHz by multiplying by 1000 and joins them with a dash.
            // For example, 2400 and 2483.5 MHz give "2400000-2483500". The minimum is read through
            // the virtual ItsMinFrequencyMhz, but the maximum reads _itsMaxFrequencyMhz directly,
            // so in a subclass only the minimum follows an override.
            get { return (ItsMinFrequencyMhz * 1000) + "-" + _itsMaxFrequencyMhz * 1000; } // in KHz
        }
        public virtual float ItsFrequencyResolutionMhz
        {
            get { return _itsFrequencyResolutionMhz; }
        }

        public virtual HardwareVersion ItsHardwareVersion
        {
            get { return _itsDeviceVersion; }
            set { _itsDeviceVersion = value; }
        }
        public virtual int ItsKey
        {
            get { return _itsKey; }
        }
        public virtual bool ItsLiveFlag
        {
            get { return _itsLiveFlag; }
            set { _itsLiveFlag = value; }
        }
        public virtual float ItsMaxAmplitudeDbm
        {
            get { return _itsMaxAmplitudeDbm; }
        }

        public virtual float ItsMaxFrequencyMhz
        {
            get { return _itsMaxFrequencyMhz; }
        }

        public virtual int ItsMaxRssi
        {
            get { return _itsMaxRssi; }
            set { _itsMaxRssi = value; }
        }

        public virtual float ItsMinFrequencyMhz
        {
            get { return _itsMinFrequencyMhz; }
        }

        /// <summary>
        /// Reads the readonly community string, so the session name is fixed at construction.
        /// </summary>
        public string ItsName
        {
            get { return _itsCommunityString; }
            set
            {
                // Every assignment to ItsName throws NotSupportedException.
                throw new NotSupportedException();
            }
        }

        public List<Note> ItsNotes
        {
            get { return _itsNotes; }
            set { _itsNotes = value; }
        }

        public virtual int ItsReadingsPerSweep
        {
            get { return _itsReadingsPerSweep; }
            set { _itsReadingsPerSweep = value; }
        }

        /// <summary>
        /// With private setters, outside code can read these lookup tables but cannot replace them,
        /// though it can still write into the arrays they return.
        /// </summary>
        public virtual float[] ItsRssiToAmpLookupTable
        {
            get { return _itsRssiToAmpLookupTable; }
            private set { _itsRssiToAmpLookupTable = value; }
        }

        public virtual double[] ItsRssiToPowerLookupTable
        {
            get { return _itsRssiToPowerLookupTable; }
            private set { _itsRssiToPowerLookupTable = value; }
        }
        public string ItsSerialNumber
        {
            get { return _itsSerialNumber; }
            set { _itsSerialNumber = value; }
        }



        public string ItsSessionName
        {
            get { return _itsSessionName; }
            set
            {
                _itsSessionName = value;
            }
        }

        public string ItsSettingName
        {
            get { return _itsSettingName; }
            set { _itsSettingName = value; }
        }
        public virtual float ItsStartingFrequencyKhz { get; set; }

        public virtual DateTime ItsStartTime
        {
            get
            {
                return _itsStartTime;
            }
            set
            {
                _itsStartTime = value;
            }
        }

        public virtual float ItsStepSizeHz { get; set; }

        public virtual int ItsSweepCount
        {
            get { return _itsSweepCount; }
            set { _itsSweepCount = value; }
        }
        #endregion
    }
}
