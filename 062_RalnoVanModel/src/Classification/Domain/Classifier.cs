/*
 * Holds one learned signal shape: a byte outline of RSSI values, utilization bounds, a confidence
 * value, and start frequencies taken from samples and legacy entries. The outline is normalized
 * lazily. It is shifted down so its minimum becomes 0, and the height (max minus min) is cached in
 * a field where -1 means "not yet computed". Initialize builds the outline and the utilization
 * bounds from a slice of larger data arrays. The frequency helpers combine sample or legacy start
 * frequencies with the outline's peak bin and ItsScaleMhz.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Diagnostics;

namespace RalnoVan.Model.Classification.Domain
{
    public class Classifier
    {
        #region Fields

        /// <summary>
        /// Confidence threshold above which we should humanoids should enable the 
        /// object
        /// </summary>
        private const int THRESHOLD_LIBERAL = 90;
        /// <summary>
        /// Confidence threshold below which we should actively prevent humanoids 
        /// from enabling the object
        /// </summary>
        private const int THRESHOLD_CONSERVATIVE = 80;
        /// <summary>
        /// Percentage of normalized height between utilization threshold and 
        /// local min/max values, in absence of stdev line height and/or sample, 
        /// in which to lower/raise threshold
        /// </summary>
        private const int LINE_HEIGHT_TO_THRESHOLD_CHANGE = 20;
        /// <summary>
        /// Percentage of line height between utilization threshold and local 
        /// min/max values, in absence of a stdev line, in which to 
        /// lower/raise threshold
        /// </summary>
        private const int SAMPLE_HEIGHT_TO_THRESHOLD_CHANGE = 20;

        /// <summary>
        /// -1 marks the outline as not yet normalized. Initialize resets it to -1, and
        /// GetNormalizedHeightRssi replaces it with the height.
        /// </summary>
        private int? _itsNormalizedHeightRssi = -1;
        private byte[] _itsRssiOutline;

        private readonly Logger _itsLog;
        #endregion

        #region Properties

        public ClassifierCategory ItsCategory { get; set; }
        public int ItsConfidence { get; set; }
        public bool ItsDisplayAllFlag { get; set; }
        public bool ItsEnabledFlag { get; set; }
        public int? ItsId { get; private set; }
        public IList<float> ItsLegacyFrequencies { get; private set; }
        /// <summary>
        /// Reading the line normalizes the outline in place on first access, so callers see values
        /// shifted to start at 0.
        /// </summary>
        public byte[] ItsLine
        {
            get
            {
                if (_itsNormalizedHeightRssi == -1)
                {
                    GetNormalizedHeightRssi();
                }
                return _itsRssiOutline;
            }
            set { _itsRssiOutline = value; }
        }
        public float ItsMaxUtilization { get; set; }
        public float ItsMinUtilization { get; set; }
        public string ItsName { get; set; }
        public IList<ClassifierSample> ItsSamples { get; private set; }
        public float ItsScaleMhz { get; set; }
        /// <summary>
        /// Legacy frequencies come first, then the start of each sample in list order.
        /// </summary>
        public float[] ItsStartFrequencies
        {
            get
            {
                var startFrequencies = ItsLegacyFrequencies.ToList();
                startFrequencies.AddRange(ItsSamples.Select(m => m.ItsSampleStartMhz));
                return startFrequencies.ToArray();
            }
        }
        public float ItsStdUtilization { get; set; }
        public bool ItsUserDefinedFlag { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Both collections are always null at this point, so every new instance starts with empty
        /// lists. The defaults are confidence 90, minimum utilization 20 and maximum utilization
        /// 80.
        /// </summary>
        public Classifier()
        {
            _itsLog = new Logger(this);
            var legacyFrequencies = ItsLegacyFrequencies;
            if (legacyFrequencies == null)
            {
                legacyFrequencies = new List<float>();
            }
            ItsLegacyFrequencies = legacyFrequencies;
            var samples = ItsSamples;
            if (samples == null)
            {
                samples = new List<ClassifierSample>();
            }
            ItsSamples = samples;
            ItsConfidence = THRESHOLD_LIBERAL;
            ItsMinUtilization = LINE_HEIGHT_TO_THRESHOLD_CHANGE;
            ItsMaxUtilization = THRESHOLD_CONSERVATIVE;
        }

        public Classifier(int id) : this()
        {
            ItsId = id;
        }

        #endregion

        #region Public

        public void AddLegacyFrequency(float frequency)
        {
            ItsLegacyFrequencies.Add(frequency);
        }

        public void AddSample(ClassifierSample sample)
        {
            // Links the sample back to this classifier before adding it.
            sample.ItsClassifier = this;
            ItsSamples.Add(sample);
        }

        /// <summary>
        /// This clones the ONLY DIFFERENT PARTS of the items.  
        /// It does not clone the legacy frequencies or samples, as those are kept in the DB.
        /// </summary>
        /// <returns>a cloned classifier</returns>
        public Classifier Clone()
        {
            // Needs an id, or it throws. It copies the outline array directly, bypassing the lazy
            // getter. The new instance starts with the -1 marker, so it normalizes its copy on
            // first read. Legacy frequencies go into a new list, and each sample is cloned and
            // re-linked to the new classifier through AddSample.
            if (ItsId != null)
            {
                var newClassifier = new Classifier(ItsId.Value);
                newClassifier.ItsCategory = ItsCategory;
                newClassifier.ItsConfidence = ItsConfidence;
                newClassifier.ItsEnabledFlag = ItsEnabledFlag;
                newClassifier.ItsLegacyFrequencies = ItsLegacyFrequencies.ToList();
                newClassifier.ItsLine = (byte[])_itsRssiOutline.Clone();
                newClassifier.ItsMaxUtilization = ItsMaxUtilization;
                newClassifier.ItsMinUtilization = ItsMinUtilization;
                newClassifier.ItsName = ItsName;
                newClassifier.ItsScaleMhz = ItsScaleMhz;
                newClassifier.ItsStdUtilization = ItsStdUtilization;
                newClassifier.ItsUserDefinedFlag = ItsUserDefinedFlag;
                newClassifier.ItsDisplayAllFlag = ItsDisplayAllFlag;
                foreach (var sample in ItsSamples)
                {
                    newClassifier.AddSample(sample.Clone());
                }
                return newClassifier;
            }
            throw new InvalidOperationException("A classifier without an id cannot be cloned.");
        }
        
        /// <summary>
        /// Maps a category to an image index. A null id gives 0, and id 0 gives the id of the
        /// category named "Unknown" from the data store's static list. Any other id is shifted down
        /// by one, so id 5 gives 4.
        /// </summary>
        public int GetCategoryImageIndex()
        {
            if (ItsCategory.ItsId == null)
            {
                return 0;
            }
            if (ItsCategory.ItsId == 0)
            {
                var unknownCategory = ClassifierDataStore.ItsClassifierCategories.ToList().Find(m => m.ItsName == "Unknown");
                return unknownCategory.ItsId.Value;
            }
            return ItsCategory.ItsId.Value-1;
        }

        public float? GetFirstMaxFreqInMhzForSample(int sampleIndex)
        {
            try
            {
                // Indexes samples first, then legacy frequencies. With 2 samples and 3 legacy
                // entries, index 3 selects the legacy entry at position 1.
                var sampleStart = sampleIndex < ItsSamples.Count() ? ItsSamples[sampleIndex].ItsSampleStartMhz : ItsLegacyFrequencies[sampleIndex - ItsSamples.Count];
                var peakIndex = GetLineFirstMaxIndex();
                if (peakIndex != null && _itsRssiOutline.Length != 0)
                {
                    // Example: a start of 2400, peak bin 5 and a scale of 0.5 give 2402.5 MHz.
                    // Normalizing does not move the peak, because subtracting the minimum keeps
                    // the order of the values.
                    return sampleStart + (peakIndex.Value * ItsScaleMhz);
                }
                return null;
            }
            catch (IndexOutOfRangeException ex)
            {
                _itsLog.Warn(ex.Message);
                return null;
            }
            catch (ArgumentOutOfRangeException ex)
            {
                _itsLog.Warn(ex.Message);
                return null;
            }
            catch (NullReferenceException ex)
            {
                _itsLog.Warn(ex.Message);
                return null;
            }
            catch (ArgumentNullException ex)
            {
                _itsLog.Warn(ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Returns the earliest index of the highest value; for [3, 7, 7] it returns 1. An empty
        /// outline gives null.
        /// </summary>
        public int? GetLineFirstMaxIndex()
        {
            var list = _itsRssiOutline.ToList();

            if (list.Any())
            {
                var maxValue = list.Max();
                //return the first max value
                return list.FindIndex(m => m == maxValue);
            }
            return null;
        }

        /// <summary>
        /// Computes the height once and then returns the cached value. Example: [10, 25, 15] gives
        /// a height of 15 and is rewritten to [0, 15, 5].
        /// </summary>
        public int GetNormalizedHeightRssi()
        {
            if (_itsNormalizedHeightRssi != -1)
            {
                return _itsNormalizedHeightRssi.Value;
            }
            var min = Int32.MaxValue;
            var max = Int32.MinValue;

            foreach (var rssiValue in _itsRssiOutline)
            {
                if (rssiValue > max)
                {
                    max = rssiValue;
                }
                if (rssiValue < min)
                {
                    min = rssiValue;
                }
            }

            //This is the height of the signal
            _itsNormalizedHeightRssi = max - min;

            // Shifts only when the minimum is above 0, since an outline that already reaches 0
            // needs no change.
            if (min > 0)
            {
                for (var i = 0; i < _itsRssiOutline.Length; i++)
                {
                    _itsRssiOutline[i] = (byte)(_itsRssiOutline[i] - min);
                }
            }
            return _itsNormalizedHeightRssi.Value;
        }

        /// <summary>
        /// Width is the bin count times the MHz per bin; 40 bins at 0.5 give 20 MHz.
        /// </summary>
        public float GetWidthMhz()
        {
            return _itsRssiOutline.Count()*ItsScaleMhz;
        }

        /// <summary>
        /// startIndex and stopIndex are both inclusive, so 10 and 13 produce a 4-byte outline. Both
        /// data lists must reach stopIndex.
        /// </summary>
        public void Initialize(List<int> outlineInflectionData, List<int> outlineUtilizationData, int startIndex, int stopIndex, float itsMinFrequencyMhz)
        {
            _itsRssiOutline = new byte[stopIndex - startIndex + 1];
            _itsNormalizedHeightRssi = -1;

            var avg = 0;
            for (var i = 0; i < _itsRssiOutline.Length; i++)
            {
                _itsRssiOutline[i] = (byte)outlineInflectionData[startIndex + i];

                var value = outlineUtilizationData[startIndex + i];
                avg += value;
            }

            // The outline is normalized right away, because the marker was just reset.
            GetNormalizedHeightRssi();

            // Integer division, so the fractional part of the average is dropped before the bounds
            // are set.
            avg /= _itsRssiOutline.Length;

            // The bounds lie 20 either side of the average, clamped to 0–100. An average of 90
            // gives a maximum of 110, clamped to 100, and a minimum of 70.
            ItsMaxUtilization = (avg + LINE_HEIGHT_TO_THRESHOLD_CHANGE);
            ItsMinUtilization = (avg - LINE_HEIGHT_TO_THRESHOLD_CHANGE);

            if (ItsMaxUtilization > 100)
            {
                ItsMaxUtilization = 100;
            }
            if (ItsMinUtilization < 0)
            {
                ItsMinUtilization = 0;
            }
        }

        #endregion

        #region Private
        #endregion
    }
}
