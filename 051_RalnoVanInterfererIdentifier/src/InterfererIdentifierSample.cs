/*
 * Holds one measurement sample: a device, a frequency resolution, an owning identifier, sample and
 * sweep frequency bounds, and a growing list of sweep data elements. The sample bounds are checked
 * against each other when set, and zero counts as an unset end. The sweep bounds are stored
 * without checks. Clone copies the settings and the identity, and equality and hashing depend only
 * on the nullable ID.
 */
using System;
using System.Collections.Generic;
using RalnoVan.InterfererIdentifier.Model;
using RalnoVan.Model.Interface;

namespace RalnoVan.InterfererIdentifier
{
    public class InterfererIdentifierSample : IInterfererIdentifierSample
    {
        #region Fields

        private float _sampleStartMhz;
        private float _sampleStopMhz;
        private IDevice _device;
        private float _frequencyResolutionMhz;
        private long? _id;
        private IInterfererIdentifier _interfererIdentifier;
        private IList<IDataElement> _sweeps;
        private float _sweepStartMhz;
        private float _sweepStopMhz;

        #endregion Fields

        #region Constructors

        public InterfererIdentifierSample()
        {
            // Every sample starts with an empty, writable list, so AddSweep and AddSweeps can
            // append without a null check.
            ItsSweeps = new List<IDataElement>();
        }

        public InterfererIdentifierSample(long id) : this()
        {
            ItsId = id;
        }

        #endregion Constructors

        #region Properties

        public IDevice ItsDevice { get => _device; set => _device = value; }
        public float ItsFrequencyResolutionMhz { get => _frequencyResolutionMhz; set => _frequencyResolutionMhz = value; }
        public long? ItsId { get => _id; internal set => _id = value; }
        public IInterfererIdentifier ItsInterfererIdentifier { get => _interfererIdentifier; set => _interfererIdentifier = value; }

        public float ItsSampleStartMhz
        {
            get { return _sampleStartMhz; }
            set
            {
                // Start must stay strictly below stop unless stop is still zero; with stop at 100,
                // a start of 99.5 is kept, while 100 or 120 throws.
                if (ItsSampleStopMhz == 0 || value < ItsSampleStopMhz)
                    _sampleStartMhz = value;
                else
                {
                    throw new ArgumentOutOfRangeException(ConstantsForInterfererIdentifierTool.SampleStartMhzArgOutOfRange);
                }
            }
        }
        public float ItsSampleStopMhz
        {
            get { return _sampleStopMhz; }
            set
            {
                // Mirrors the start check: with start at 100, a stop of 100 throws because the
                // comparison is strict, and any stop is accepted while start is zero.
                if (ItsSampleStartMhz == 0 || value > ItsSampleStartMhz)
                    _sampleStopMhz = value;
                else
                {
                    throw new ArgumentOutOfRangeException(ConstantsForInterfererIdentifierTool.SampleStopMhzArgOutOfRange);
                }
            }
        }
        public IList<IDataElement> ItsSweeps { get => _sweeps; private set => _sweeps = value; }
        public float ItsSweepStartMhz { get => _sweepStartMhz; set => _sweepStartMhz = value; }
        public float ItsSweepStopMhz { get => _sweepStopMhz; set => _sweepStopMhz = value; }
        #endregion Properties

        #region Methods
        public void AddSweep(IDataElement sweep)
        {
            ItsSweeps.Add(sweep);
        }

        public void AddSweeps(IEnumerable<IDataElement> sweeps)
        {
            // Elements are appended in enumeration order after any sweeps already held, and
            // nothing is deduplicated.
            foreach (IDataElement element in sweeps)
            {
                ItsSweeps.Add(element);
            }
        }

        public IInterfererIdentifierSample Clone()
        {
            long id = ItsId ?? -1; //To keep the ID the same
            // A source with no ID produces a clone whose ID is -1, so the two then compare
            // unequal.
            InterfererIdentifierSample clonedSample = new InterfererIdentifierSample(id);

            clonedSample.ItsDevice = ItsDevice;
            clonedSample.ItsFrequencyResolutionMhz = ItsFrequencyResolutionMhz;
            clonedSample.ItsInterfererIdentifier = ItsInterfererIdentifier;
            // Start and stop are copied as they are, so a source range the setters accepted is
            // reproduced even while one end is still unset.
            clonedSample._sampleStartMhz = _sampleStartMhz;
            clonedSample._sampleStopMhz = _sampleStopMhz;
            clonedSample.ItsSweepStartMhz = ItsSweepStartMhz;
            clonedSample.ItsSweepStopMhz = ItsSweepStopMhz;

            // The clone's sweep list is new and empty, because the source's sweeps are not carried
            // over.
            return clonedSample;
        }

        public override bool Equals(object obj)
        {
            InterfererIdentifierSample other = obj as InterfererIdentifierSample;

            // Null, or any object that is not an InterfererIdentifierSample, is never equal.
            if (other == null)
                return false;

            // Two samples that both lack an ID compare equal, because null equals null for a
            // nullable long.
            return (this.ItsId == other.ItsId && this.ItsId == other.ItsId);
        }

        public override int GetHashCode()
        {
            // A missing ID hashes to zero, which places all ID-less samples, themselves mutually
            // equal, in one bucket.
            return this.ItsId.GetHashCode();
        }
        #endregion Methods
    }
}
