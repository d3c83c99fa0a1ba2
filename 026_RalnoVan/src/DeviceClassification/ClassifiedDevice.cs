using System;

namespace RalnoVan.DeviceClassification
{
    /// <summary>
    /// A transmitter matched to a classifier signature at one of its center frequencies, with the
    /// match score and the amplitude it was seen at.
    /// </summary>
    public sealed class ClassifiedDevice : IComparable<ClassifiedDevice>
    {
        private readonly int _markerIndex;

        /// <summary>
        /// Creates a match of <paramref name="classifierSignature"/> at its center frequency number
        /// <paramref name="markerIndex"/>.
        /// </summary>
        public ClassifiedDevice(ClassifierSignature classifierSignature, float score, int markerIndex, float amplitude)
        {
            MyClassifierSignature = classifierSignature;
            MyScore = score;
            _markerIndex = markerIndex;
            MyAmplitude = amplitude;
            MyLastUpdateTime = DateTime.Now;
        }

        /// <summary>
        /// When the device was last matched
        /// </summary>
        public DateTime MyLastUpdateTime { get; set; }

        /// <summary>
        /// The signature the device matched
        /// </summary>
        public ClassifierSignature MyClassifierSignature { get; private set; }

        public float MyAmplitude { get; set; }

        /// <summary>
        /// Match score from 0 to 1
        /// </summary>
        public float MyScore { get; set; }

        public string MyName { get; set; }

        /// <summary>
        /// The center frequency of the match, in MHz
        /// </summary>
        public float MyFrequency
        {
            get { return MyClassifierSignature.HighWaterFreqMHz(_markerIndex); }
        }

        public float MyLeftEdgeFreqMHz
        {
            get { return MyClassifierSignature.LeftEdgeMhz(_markerIndex); }
        }

        public float MyRightEdgeFreqMHz
        {
            get { return MyClassifierSignature.RightEdgeMhz(_markerIndex); }
        }

        /// <summary>
        /// Orders by score, best first
        /// </summary>
        public int CompareTo(ClassifiedDevice other)
        {
            return other.MyScore.CompareTo(MyScore);
        }
    }
}
