using System;
using System.Collections.Generic;
using System.Drawing;
using RalnoVan.Model;
using RalnoVan.Properties;

namespace RalnoVan.DeviceClassification
{
    using Settings = RalnoVan.Properties.Settings;
    /// <summary>
    /// Stores and processes classifier signatures
    /// </summary>
    public sealed class ClassifierSignature
    {
        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="name">user passed name for the signature</param>
        /// <param name="signatureCategory">category for the signature</param>
        /// <param name="parentOutlineArray">The PLV the signature was taken out of</param>
        /// <param name="parentDensityArray">The density line the signature was taken out of</param>
        /// <param name="firstIndex">User selected selected first index</param>
        /// <param name="lastIndex">User selected last index</param>
        public ClassifierSignature(string name, ClassifierSignatureCategory signatureCategory, float[] parentOutlineArray, float[] parentDensityArray, int firstIndex, int lastIndex)
        {
            //this should never be the case
            if (lastIndex >= parentOutlineArray.Length || lastIndex >= parentDensityArray.Length)
                return;

            // Nothing is assigned on the early return above, so the signature keeps null arrays
            // and zero sizes and is unusable; callers must pass indices inside both parent arrays.
            MyName = name;
            MySignatureCategory = signatureCategory;

            IsUserDefined = true;
            IsEnabled = true;
            MyFreqRes = IncomingSweepCollection.Instance.MyDeviceModel.MyFrequencyResolutionMhz;
            
            // Both ends are inclusive, so picking bins 10 to 14 gives a width of 5.
            MyWidth = lastIndex - firstIndex + 1;
            MyCenterFreqArray = new List<float>();
            MySignatureAmplitudeLine = new float[MyWidth];


            // Start values that any real amplitude replaces, so the first sample always sets both
            // the minimum and the maximum.
            float minPLV = float.MaxValue;
            float maxPLV = float.MinValue;
            int maxIndex = 0;
            // Density starts at 1 and only falls, so a range whose densities are all 1 or more
            // records 1.
            float minDensity = 1;
            for (int i = 0; i < MySignatureAmplitudeLine.Length; i++)
            {
                MySignatureAmplitudeLine[i] = parentOutlineArray[firstIndex + i];
                if (MySignatureAmplitudeLine[i] > maxPLV)
                {
                    maxPLV = MySignatureAmplitudeLine[i];
                    // Strict greater-than means that on a tie the leftmost peak becomes the
                    // center.
                    MyCenterIndex = i;
                    maxIndex = firstIndex + i;
                }
                if (MySignatureAmplitudeLine[i] < minPLV)
                    minPLV = MySignatureAmplitudeLine[i];

                if (parentDensityArray[firstIndex + i] < minDensity)
                    minDensity = parentDensityArray[firstIndex + i];
            }

            // Shift the line so its lowest point is 0; the stored shape is relative, not absolute
            // RSSI.
            for (int i = 0; i < MySignatureAmplitudeLine.Length; i++)
            {
                MySignatureAmplitudeLine[i] -= minPLV;
            }

            // The center frequency is the peak bin's absolute frequency. For example, a 2400 MHz
            // minimum, a 0.5 MHz resolution and the peak at bin 20 give 2410 MHz.
            MyCenterFreqArray.Add(IncomingSweepCollection.Instance.MyDeviceModel.MyMinFrequencyMhz + (maxIndex * IncomingSweepCollection.Instance.MyDeviceModel.MyFrequencyResolutionMhz));

            // Height is the peak-to-floor span cut to an int, so a span of 17.8 dB is stored as
            // 17.
            MyHeight = (int)(maxPLV - minPLV);
            // Captured signatures always start with a max distance of 20; the engine accepts an
            // average deviation below twice this value.
            MyMaxDistance = 20;

            MyMinDensity = minDensity;
        }

        /// <summary>
        /// Class constructor
        /// </summary>
        /// <param name="id">DB id for the signature</param>
        /// <param name="name">name for the signature</param>
        /// <param name="signatureCategory">category for the signature</param>
        /// <param name="user_defined">Whether or not the signature is user created</param>
        /// <param name="freq_res">The frequency resolution of the incoming sweeps</param>
        /// <param name="width">The width of the signature</param>
        /// <param name="height">The height of the signature</param>
        /// <param name="conf_thresh">The default confidence threshold</param>
        /// <param name="max_dis">The default max distance for when to classify a window of the PLV as a transmitter.</param>
        /// <param name="min_den">The density value that was high enough to pass our criteria for being a transmitter</param>
        /// <param name="cen_loc">The center location of the atom in the signature</param>
        /// <param name="cen_freq_arr">The list of center frequencies for the signature to be found at the right frequency</param>
        /// <param name="den_arr">The array representing the noramlized PLV on top of eachother</param>
        public ClassifierSignature(int? id, string name, ClassifierSignatureCategory signatureCategory, bool user_defined, float freq_res, int width, int height, int conf_thresh, int max_dis, float min_den, int cen_loc, List<float> cen_freq_arr, float[] den_arr)
        {
            MyDbId = id;
            MyName = name;
            MySignatureCategory = signatureCategory;

            IsUserDefined = user_defined;
            MyFreqRes = freq_res;
            MyWidth = width;
            MyHeight = height;
            MyConfidenceThreshold = conf_thresh;
            MyMaxDistance = max_dis;
            MyMinDensity = min_den;
            MyCenterIndex = cen_loc;
            MyCenterFreqArray = cen_freq_arr;
            MySignatureAmplitudeLine = den_arr;

            // This array is sized by the stored width but filled from the stored line, so the two
            // must agree in length.
            MyInterestingPointsArray = new PointF[MyWidth];
            int j = 0;
            foreach (float amp in MySignatureAmplitudeLine)
            {
                MyInterestingPointsArray[j] = new PointF(j, amp);
                j++;
            }

            // Enabled only when the id's string form is listed in the ActiveSignatures setting; a
            // null id gives the empty string.
            IsEnabled = Settings.Default.ActiveSignatures.Contains(MyDbId.ToString());
        }

        /// <summary>
        /// The DB id of the signature
        /// </summary>
        public int? MyDbId { get; set; }

        /// <summary>
        /// The name of the signature
        /// </summary>
        public string MyName { get; set; }

        /// <summary>
        /// Is the signature selected by the user?
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Is the signature within the frequency bounds?
        /// </summary>
        public bool IsInBounds { get; set; }

        /// <summary>
        /// The frequency resolution of the incoming sweep data.
        /// </summary>
        public float MyFreqRes { get; private set; }

        /// <summary>
        /// The signatures PLV array
        /// </summary>
        public float[] MySignatureAmplitudeLine { get; private set; }

        public PointF[] MyInterestingPointsArray { get; private set; }

        /// <summary>
        /// The length of MyInterestingPointsArray
        /// </summary>
        public int MyInterestingPointsArrayLength { get; private set; }

        /// <summary>
        /// The center frequencies for the signature. One must be within the frequency limits for thte signature to become active.
        /// </summary>
        public List<float> MyCenterFreqArray { get; private set; }

        /// <summary>
        /// The center index for the signature
        /// </summary>
        public int MyCenterIndex { get; private set; }

        /// <summary>
        /// The confidence threshold. Determines how easy it is to discover the signature.
        /// </summary>
        public int MyConfidenceThreshold
        {
            get
            {
                return _myConfidenceThreshold;
            }
            set
            {
                _myConfidenceThreshold = value;
            }
        }

        //default confidence threshold
        private int _myConfidenceThreshold = 50;
        /// <summary>
        /// The height of the signature in db terms
        /// </summary>
        public int MyHeight { get; private set; }

        /// <summary>
        /// The number of frequency bins tall the image is
        /// </summary>
        public int MyWidth { get; private set; }

        /// <summary>
        /// How far away the signature needs to be from already classified devices to be classified itself
        /// </summary>
        public int MyMaxDistance { get; private set; }

        /// <summary>
        /// The minimum density at which the signature was captured. Used to determine whether or not a classification criteria is met.
        /// </summary>
        public float MyMinDensity { get; private set; }

        /// <summary>
        /// Is the signature something that is made at runtime (true) or a stock signature (false)?
        /// </summary>
        public bool IsUserDefined { get; internal set; }

        /// <summary>
        /// Is the signature enabled for use by the rest of the program?
        /// </summary>
        public bool IsEnabled { get; internal set; }


        /// <summary>
        /// The category under which the signature was classified
        /// </summary>
        public ClassifierSignatureCategory MySignatureCategory { get; private set; }

        /// <summary>
        /// Thi method compresses the the line to remove the least necessary datappoint
        /// </summary>
        public int CompressOutline(PointF[] data, int count)
        {
            // 1000 acts as "no candidate yet"; any real deviation is expected to be smaller.
            float dist_min = 1000;
            int ipt_min = count;

            // Endpoints are never removed; only interior points are tested.
            for (int ii = 1; ii < count - 1; ii++)
            {
                // Slope of the chord between the two neighbours. Equal neighbour X values would
                // make this a division by zero.
                float la = data[ii + 1].Y - data[ii - 1].Y;
                float lb = data[ii + 1].X - data[ii - 1].X;
                float lc = la / lb;


                // Vertical distance of the middle point from that chord, where 0 means it lies
                // exactly on the line.
                float ld = data[ii].Y - (data[ii - 1].Y + lc * (data[ii].X - data[ii - 1].X));


                float dist = Math.Abs(ld);

                if (dist < dist_min)
                {
                    dist_min = dist;
                    ipt_min = ii;
                }
            }

            // Stop once even the least important point deviates by more than 12; each pass removes
            // at most one point.
            if (dist_min > 12)
            {
                return count;
            }
            else
            {
                // Shift left over the removed point; the caller's array is changed in place and
                // only the first count entries stay valid.
                for (int i = ipt_min; i < count - 1; i++)
                {
                    data[i] = data[i + 1];
                }

            }
            // Recursion depth can reach the point count; the result is the new number of valid
            // points.
            return CompressOutline(data, count - 1); // continue
        }

        /// <summary>
        /// Given the center index, this method returns the left edge frequency of the signature
        /// </summary>
        public float LeftEdgeMhz(int index)
        {
            // The center bin sits MyCenterIndex bins from the left edge. For example, center 2410,
            // resolution 0.5 and index 4 give 2408.
            return MyCenterFreqArray[index] - MyFreqRes * (MyCenterIndex);
        }

        /// <summary>
        /// Given the center index, this method returns the right edge frequency of the signature
        /// </summary>
        public float RightEdgeMhz(int index)
        {
            // The right edge is MyWidth-1-MyCenterIndex bins above the center. For example, width
            // 10, index 4 and resolution 0.5 give 2410 + 2.5 = 2412.5.
            return MyCenterFreqArray[index] + MyFreqRes * (MyWidth - 1 - MyCenterIndex);
        }

        /// <summary>
        /// Given the center index of the signature, this method returns what frequency the high point of the signature is at.
        /// </summary>
        public float HighWaterFreqMHz(int index)
        {
            return MyCenterFreqArray[index];
        }

        /// <summary>
        /// Overridden to return the name of the classifier as its string value
        /// </summary>
        public override string ToString()
        {
            // A null name also passes this test and is returned.
            if (MyName != string.Empty)
                return MyName;

            return base.ToString();
        }

        /// <summary>
        /// Once two signatures have the same center frequency, the PLVs are taken and averaged.
        /// </summary>
        public bool Combine(ClassifierSignature classifierSignature)
        {
            //just in case
            if (MyFreqRes != classifierSignature.MyFreqRes)
                return false;

            // Merge the center frequencies without duplicates, using exact float equality.
            foreach (float centerFreq in classifierSignature.MyCenterFreqArray)
            {
                if (MyCenterFreqArray.Contains(centerFreq))
                    continue;
                MyCenterFreqArray.Add(centerFreq);
            }

            // Align the two lines on their center indices and average outward, first left, then
            // right.
            int thisCenter = MyCenterIndex;
            int theirCenter = classifierSignature.MyCenterIndex;
            while (thisCenter >= 0 && theirCenter >= 0)
            {
                try
                {
                    // The other line's index can go past its end only if its center lies beyond
                    // its own length; that case returns false after a partial merge.
                    MySignatureAmplitudeLine[thisCenter] = (MySignatureAmplitudeLine[thisCenter] + classifierSignature.MySignatureAmplitudeLine[theirCenter]) / 2;
                }
                catch (IndexOutOfRangeException)
                {
                    // Values averaged before this point stay changed.
                    return false;
                }
                thisCenter--;
                theirCenter--;
            }

            // Past the shorter side, this line's remaining values are left unaveraged.
            thisCenter = MyCenterIndex + 1;
            theirCenter = classifierSignature.MyCenterIndex + 1;
            while (thisCenter < MySignatureAmplitudeLine.Length && theirCenter < classifierSignature.MySignatureAmplitudeLine.Length)
            {
                MySignatureAmplitudeLine[thisCenter] = (MySignatureAmplitudeLine[thisCenter] + classifierSignature.MySignatureAmplitudeLine[theirCenter]) / 2;
                thisCenter++;
                theirCenter++;
            }

            // The merged line is not shifted back to zero; only the height is recomputed.
            float minPLV = float.MaxValue;
            float maxPLV = float.MinValue;
            foreach (float amp in MySignatureAmplitudeLine)
            {
                if (amp < minPLV)
                    minPLV = amp;
                if (amp > maxPLV)
                    maxPLV = amp;
            }

            MyHeight = (int)(maxPLV - minPLV);
            return true;
        }
    }
}
