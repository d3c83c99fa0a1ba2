using System;
using System.Collections.Generic;
using RalnoVan.WiSpy;

namespace RalnoVan.Model.Classification.Domain
{
    /// <summary>
    /// Represents a sample of sweep data that serves as a signal signature for a classifier.
    /// </summary>
    public class ClassifierSample
    {
        private float sampleStartMhz;
        private float sampleStopMhz;

        public ClassifierSample()
        {
            // The null check is always true here, since no field initializer or base constructor
            // sets the list first.
            if (ItsSweeps == null)
                ItsSweeps = new List<SweepData>();
        }

        internal ClassifierSample(long id)
            : this()
        {
            ItsId = id;
        }

        public Classifier ItsClassifier { get; set; }
        /// <summary>
        /// A value of 0 on either bound means "not yet set", so the range check only applies once
        /// the other bound is nonzero.
        /// </summary>
        public float ItsSampleStartMhz
        {
            get { return sampleStartMhz; }
            set
            {
                // Start must stay strictly below stop; for example stop 2480 rejects a start of
                // 2480 or more.
                if (ItsSampleStopMhz != 0 && value >= ItsSampleStopMhz)
                    throw new Exception("Sample start must be smaller than sample end.");
                sampleStartMhz = value;
            }
        }
        /// <summary>
        /// Setting stop first and start second works for any valid range, because the check only
        /// compares against the bound already set.
        /// </summary>
        public float ItsSampleStopMhz
        {
            get { return sampleStopMhz; }
            set
            {
                if (ItsSampleStartMhz != 0 && value <= ItsSampleStartMhz)
                    throw new Exception("Sample stop must be larger than sample start.");
                sampleStopMhz = value;
            }
        }
        public Device ItsDevice { get; set; }


        public float ItsFrequencyResolutionMhz { get; set; }
        /// <summary>
        /// The identifying term for the sample in the data store.
        /// </summary>
        public long? ItsId { get; private set; }
        /// <summary>
        /// The sweeps that make up the actual sample.
        /// </summary>
        public IList<SweepData> ItsSweeps { get; private set; }
        public float ItsSweepStartMhz { get; set; }
        public float ItsSweepStopMhz { get; set; }


        /// <summary>
        /// Wraps the single sweep in a one-element list so all additions go through AddSweeps.
        /// </summary>
        public void AddSweep(SweepData sweep)
        {
            var sweepList = new List<SweepData>();
            sweepList.Add(sweep);
            AddSweeps(sweepList);
        }
        public void AddSweeps(IList<SweepData> sweeps)
        {
            foreach (var sweep in sweeps)
                ItsSweeps.Add(sweep);
        }

        /// <summary>
        /// The copy shares the same Classifier, gets its own Device copy, and starts with an empty
        /// sweep list because sweeps are not copied. A sample with no Device throws here, as does
        /// one whose Device has no ItsId.
        /// </summary>
        public ClassifierSample Clone()
        {
            if (ItsId != null)
            {
                var result = new ClassifierSample(ItsId.Value);
                result.ItsClassifier = ItsClassifier;
                result.ItsDevice = ItsDevice.Clone();
                result.ItsFrequencyResolutionMhz = ItsFrequencyResolutionMhz;
                // Start and stop are copied as they are, so a range whose stop is still unset is
                // reproduced too.
                result.sampleStartMhz = sampleStartMhz;
                result.sampleStopMhz = sampleStopMhz;
                result.ItsSweepStartMhz = ItsSweepStartMhz;
                result.ItsSweepStopMhz = ItsSweepStopMhz;
                return result;
            }
            else
            {
                // A sample with no data store id comes back with id -1 rather than null.
                var result = new ClassifierSample(-1);
                result.ItsClassifier = ItsClassifier;
                result.ItsDevice = ItsDevice.Clone();
                result.ItsFrequencyResolutionMhz = ItsFrequencyResolutionMhz;
                result.sampleStartMhz = sampleStartMhz;
                result.sampleStopMhz = sampleStopMhz;
                result.ItsSweepStartMhz = ItsSweepStartMhz;
                result.ItsSweepStopMhz = ItsSweepStopMhz;
                return result;
            }
        }
        /// <summary>
        /// Equality depends only on ItsId, and a sample without an id equals only itself. GetHashCode
        /// is overridden to match.
        /// </summary>
        public override bool Equals(object obj)
        {
            var otherSample = obj as ClassifierSample;
            if (otherSample == null)
                return false;
            if (ItsId == null || otherSample.ItsId == null)
                return ReferenceEquals(this, otherSample);
            if (ItsId != otherSample.ItsId)
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            return ItsId.HasValue ? ItsId.Value.GetHashCode() : base.GetHashCode();
        }
    }
}
