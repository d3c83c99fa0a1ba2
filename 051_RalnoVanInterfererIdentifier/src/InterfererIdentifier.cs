using System;
using System.Collections.Generic;
using System.Linq;

using RalnoVan.Diagnostics;
using RalnoVan.InterfererIdentifier.Model;

namespace RalnoVan.InterfererIdentifier
{
    /// <summary>
    /// An item that represents a recognized interferer.
    /// </summary>
    public class InterfererIdentifier : IInterfererIdentifier
    {
        #region Private Variables

        byte[] myLine;

        IInterfererCategory myCategory;

        bool myDisplayAllFlag;

        int? myId;

        IList<float> myLegacyFrequencies;

        float myMaxUtilization;

        float myMinUtilization;

        string myName;

        IList<IInterfererIdentifierSample> mySamples;

        float myScaleMhz;

        float myStdUtilization;

        double myLatitude;

        double myLongitude;

        bool myUserDefinedFlag;

        /// <summary>
        /// -1 means the floor has not been subtracted from myLine yet. Any other value is the
        /// cached height, and it also means myLine already holds floor-relative values.
        /// </summary>
        int myNormalizedHeight = -1;      // if we ask for NormalizedHeight, CalculateNormalizedHeight first

        #endregion
        #region Properties

        public IInterfererCategory ItsCategory
        {
            get { return myCategory; }
            set { myCategory = value; }
        }

        public bool ItsDisplayAllFlag
        {
            get { return myDisplayAllFlag; }
            set { myDisplayAllFlag = value; }
        }

        public int? ItsId
        {
            get { return myId; }
            private set { myId = value; }
        }

        /// <summary>
        /// A collection of identifier signatures that represents the common centers in 
        /// 20Mhz increments.  For example, the values 2412, 2417 and 2422 will be stored 
        /// if the span of this signature was relatively wide in Channel 1. 
        /// On Screen indicator should show number of spans (parenthetical quanitity).
        /// On the main graph, this value will be used to draw the '1', '6' or '11' thumbnails.
        /// </summary>
        public IList<float> ItsLegacyFrequencies
        {
            get { return myLegacyFrequencies; }
            private set { myLegacyFrequencies = value; }
        }

        /// <summary>
        /// This is the actual (float) byte values making up this particular profile.
        /// </summary>
        public byte[] ItsLine
        {
            get
            {
                if (myNormalizedHeight == -1)
                {
                    GetNormalizedHeightRssi();
                }
                return myLine;
            }
            set { myLine = value; }
        }

        public float ItsMaxUtilization
        {
            get { return myMaxUtilization; }
            set { myMaxUtilization = value; }
        }

        public float ItsMinUtilization
        {
            get { return myMinUtilization; }
            set { myMinUtilization = value; }
        }

        public string ItsName
        {
            get { return myName; }
            set { myName = value; }
        }

        /// <summary>
        /// Collection of descriptions & alerts associated with this identifier. 
        /// These are revision dependent and typically associated with a category.
        /// </summary>
        public IList<IInterfererIdentifierSample> ItsSamples
        {
            get { return mySamples; }
            private set { mySamples = value; }
        }

        public float ItsScaleMhz
        {
            get { return myScaleMhz; }
            set { myScaleMhz = value; }
        }

        /// <summary>
        /// Legacy frequencies come first, followed by each sample's center frequency. For example,
        /// 2 legacy entries and 3 samples give a 5-element array.
        /// </summary>
        public float[] ItsStartFrequencies {
          get {

            List<float> legacyFrequencies = ItsLegacyFrequencies.ToList();

            legacyFrequencies.AddRange(ItsSamples.Select(sample => sample.ItsCenterFrequency));

            return legacyFrequencies.ToArray();
          }
        }

        public float ItsStdUtilization
        {
            get { return myStdUtilization; }
            set { myStdUtilization = value; }
        }

        public double ItsLatitude
        {
            get { return myLatitude; }
            set { myLatitude = value; }
        }

        public double ItsLongitude
        {
            get { return myLongitude; }
            set { myLongitude = value; }
        }

        public bool ItsUserDefinedFlag
        {
            get { return myUserDefinedFlag; }
            set { myUserDefinedFlag = value; }
        }

        #endregion

        #region Public Methods

        public InterfererIdentifier() {
          // The fields are still null when the constructor runs, so both lists always start out
          // new and empty.
          ItsLegacyFrequencies = ItsLegacyFrequencies ?? new List<float>();
          ItsSamples = ItsSamples ?? new List<IInterfererIdentifierSample>();

          ItsScaleMhz = ResourceArrays.GetFloatValue(2);
          ItsMaxUtilization = ResourceArrays.GetFloatValue(3);
        }

        public InterfererIdentifier(int id) : this() {
            this.ItsId = id;
        }

        /// <summary>
        /// Creates an additional association to a legacy frequency (11ac profiles, etc).
        /// </summary>
        /// <param name="frequency">180Mhz profile store</param>
        public void AddLegacyFrequency(float frequency) {
            ItsLegacyFrequencies.Add(frequency);
        }

        /// <summary>
        /// Links the sample's scope (row of profile) to this identifier. Adds to Samples collection.
        /// </summary>
        /// <param name="sample"></param>
        public void AddSample(IInterfererIdentifierSample sample)
        {
            sample.ItsInterfererScope = this;
            ItsSamples.Add(sample);
        }

        /// <summary>
        /// Copies into a new identifier with the same id. Lists, line bytes and samples are
        /// duplicated, but the category reference is shared.
        /// </summary>
        public IInterfererIdentifier Clone()
        {

            InterfererIdentifier clonedIdentifier = null;

            int? idToClone = this.ItsId;

            // An identifier without an id cannot be cloned. This throws instead of producing an
            // unidentified copy.
            if (!idToClone.HasValue)
            {
                throw new InvalidOperationException();
            }

            idToClone = this.ItsId;

            clonedIdentifier = new InterfererIdentifier(idToClone.Value);
            clonedIdentifier.ItsCategory = this.ItsCategory;
            clonedIdentifier.ItsLegacyFrequencies = this.ItsLegacyFrequencies.ToList();
            // Reads myLine directly rather than through ItsLine, so cloning never triggers
            // normalization on this instance. Throws if myLine is null.
            clonedIdentifier.ItsLine = (byte[])this.myLine.Clone();
            clonedIdentifier.ItsMaxUtilization = this.ItsMaxUtilization;
            clonedIdentifier.ItsMinUtilization = this.ItsMinUtilization;
            clonedIdentifier.ItsName = this.ItsName;
            clonedIdentifier.ItsScaleMhz = this.ItsScaleMhz;
            clonedIdentifier.ItsStdUtilization = this.ItsStdUtilization;
            clonedIdentifier.ItsLatitude = this.ItsLatitude;
            clonedIdentifier.ItsLongitude = this.ItsLongitude;
            clonedIdentifier.ItsDisplayAllFlag = this.ItsDisplayAllFlag;
            clonedIdentifier.ItsUserDefinedFlag = this.ItsUserDefinedFlag;

            // AddSample, not a list copy, so each cloned sample gets its scope pointed at the
            // clone.
            foreach (IInterfererIdentifierSample sample in this.ItsSamples)
            {
                clonedIdentifier.AddSample(sample.Clone());
            }

            return clonedIdentifier;
        }

        /// <summary>
        /// Converts this item's Category to its index in the Categories collection.
        /// </summary>
        /// <returns></returns>
        public int GetCategoryIndex()
        {
            int? categoryId = ItsCategory.ItsId;

            // A category without an id maps to a fixed resource value instead of a computed index.
            if (!categoryId.HasValue)
            {
                return ResourceArrays.GetIntValue(2);
            }

            categoryId = ItsCategory.ItsId;

            // Id 0 is resolved by finding the category whose name matches the looked-up resource
            // text and using that category's id.
            if (categoryId.Value == 0)
            {
                List<IInterfererCategory> categories = InterfererCategories.ItsCategories.ToList();
                categoryId = categories.Find(category => category.ItsName == ResourceLookup.Lookup(8773)).ItsId;
            }

            return categoryId.Value - ResourceArrays.GetIntValue(3);
        }

        /// <summary>
        /// Gets the frequency in Mhz for the first frequency of maximum power of the specified span in this signature.
        /// </summary>
        /// <param name="sampleIndex"></param>
        /// <returns></returns>
        public float? GetFirstMaxFreqInMhzForSample(int sampleIndex)
        {

            float? frequencyInMhz = null;

            try
            {

                float firstFrequency = sampleIndex >= ItsSamples.Count() ?
                  ItsLegacyFrequencies.ElementAt(sampleIndex - ItsSamples.Count()) :
                  ItsSamples.ElementAt(sampleIndex).ItsCenterFrequency;

                // Get the first column of byte data that equals the max value in this line.
                int? firstIndex = GetLineFirstMaxIndex();

                if (myLine.Length != 0 && firstIndex.HasValue)
                {
                    // For example, a start of 2412 with the peak at column 5 and a scale of 0.5
                    // gives 2414.5.
                    frequencyInMhz = firstFrequency + (firstIndex.Value * ItsScaleMhz);
                }
                else
                {
                    frequencyInMhz = null;
                }

            }
            catch (IndexOutOfRangeException iEx)
            {
                Log.Error(iEx.Message);
                frequencyInMhz = null;
            }
            catch (ArgumentOutOfRangeException aEx)
            {
                Log.Error(aEx.Message);
                frequencyInMhz = null;
            }
            catch (NullReferenceException nEx)
            {
                Log.Error(nEx.Message);
                frequencyInMhz = null;
            }
            catch (ArgumentNullException anEx)
            {
                Log.Error(anEx.Message);
                frequencyInMhz = null;
            }

            return frequencyInMhz;
        }

        /// <summary>
        /// Return the 1st index of the max value in this interferer's line data.
        /// </summary>
        /// <returns></returns>
        public int? GetLineFirstMaxIndex()
        {

            List<byte> lineList = myLine.ToList();

            if (!lineList.Any())
            {
                return null;
            }

            // Get the first column of byte data that equals the max value in this line.
            byte maxValue = lineList.Max();

            return lineList.FindIndex(val => val == maxValue);
        }

        /// <summary>
        /// Normalize the byte values in the interferer such that 0 represents the floor.
        /// </summary>
        public int GetNormalizedHeightRssi()
        {

            if (myNormalizedHeight != -1)
            {
                return myNormalizedHeight;
            }

            // set normalized height
            int min = ResourceArrays.GetIntValue(50);
            byte[] line = myLine;
            int max = ResourceArrays.GetIntValue(51);
            int i;
            for (i = ResourceArrays.GetIntValue(2); i < line.Length; i += ResourceArrays.GetIntValue(3))
            {
                byte checkVal = line[i];
                if (checkVal > max)
                {
                    max = checkVal;
                }

                if (checkVal < min)
                {
                    min = checkVal;
                }
            }
            // The height is cached before the subtraction, so it reflects the raw span.
            myNormalizedHeight = max - min;

            // The floor is only subtracted when min exceeds the resource threshold. The cast keeps
            // each result in byte range because every entry is at least min.
            if (min > ResourceArrays.GetIntValue(2))
            {
                for (i = ResourceArrays.GetIntValue(2); i < myLine.Length; i += ResourceArrays.GetIntValue(3))
                {
                    myLine[i] -= (byte)min;
                }
            }

            return myNormalizedHeight;
        }

        /// <summary>
        /// Return the width of this interferer in Mhz based on the length of its line and the it's scale.
        /// </summary>
        /// <returns></returns>
        public float GetWidthMhz()
        {
            return myLine.Count() * ItsScaleMhz;
        }

        /// <summary>
        /// Initialize line data of this interferer.
        /// </summary>
        /// <param name="outlineInflectionData"></param>
        /// <param name="startIndex"></param>
        /// <param name="stopIndex"></param>
        public void Initialize(List<int> outlineInflectionData, int startIndex, int stopIndex, float itsMinFrequencyMhz)
        {
            // The count is clamped to the data remaining from startIndex, since the source is read
            // at startIndex + index.
            int numberOfIndicies = (stopIndex - startIndex) + ResourceArrays.GetIntValue(3);

            if (numberOfIndicies > outlineInflectionData.Count - startIndex)
            {
                numberOfIndicies = outlineInflectionData.Count - startIndex;
            }

            // Initialize data array
            myLine = new byte[numberOfIndicies];

            // Resetting the sentinel is required. Without it the cached height from the previous
            // line would be returned and the new line would never be floor-adjusted.
            myNormalizedHeight = -1;

            for (int index = ResourceArrays.GetIntValue(2); index < myLine.Length; index += ResourceArrays.GetIntValue(3))
            {
                // Values above 255 wrap when cast to byte.
                myLine[index] = (byte)outlineInflectionData[startIndex + index];
            }

            // Normalizes straight away, so ItsLine returns floor-relative data from here on.
            GetNormalizedHeightRssi();

            // Scale and max utilization are restored to the same resource defaults the constructor
            // uses, overwriting any earlier values.
            ItsScaleMhz = ResourceArrays.GetFloatValue(2);
            ItsMaxUtilization = ResourceArrays.GetFloatValue(3);
        }

        #endregion
    }
}
