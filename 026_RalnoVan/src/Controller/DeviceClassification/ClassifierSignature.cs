using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using RalnoVan.Diagnostics;
using RalnoVan.Model.Classification.Domain;
using RalnoVan.WiSpy;

namespace RalnoVan.Controller.DeviceClassification
{
        /// <summary>
        /// The classifier signature.
        /// </summary>
        [Serializable]
        public partial class ClassifierSignature
        {
                /// <summary>
                /// This is the default confidence threshold until a caller sets another.
                /// </summary>
                private int _myConfidenceThreshold = 50;

                public ClassifierSignature()
                {
                }

                /// <summary>
                /// ItsIsEnabled
                /// </summary>
                public bool IsEnabled
                {
                        get { return _itsIsEnabled; }
                        // Only code in this assembly can enable or disable a signature.
                        internal set { _itsIsEnabled = value; }
                }

                /// <summary>
                /// True if this <see cref="ClassifierSignature"/> contains a signature that is a baseline user defined signature
                /// which is one that contains the exact value of all the samples that are 100% present in the device defined
                /// in the .sdds file
                /// false if it's some other kind of <see cref="ClassifierSignature"/>
                /// </summary>
                public bool IsUserDefined
                {
                        get { return _itsIsUserDefined; }
                        internal set { _itsIsUserDefined = value; }
                }

                /// <summary>
                /// This holds one center frequency per index. LeftEdgeMhz and RightEdgeMhz read
                /// their index from it, so the index must be within the list.
                /// </summary>
                public List<float> MyCenterFreqArray
                {
                        get { return _myCenterFreqArray; }
                     private set { _myCenterFreqArray = value; }
                }

                /// <summary>
                /// the default central index of the declared signature array of the <see cref="ClassifierSignature"/> class
                /// </summary>
                public int MyCenterIndex
                {
                        // This is the number of resolution steps from the left edge to the center,
                        // as used by LeftEdgeMhz.
                        get { return _myCenterIndex; }
                        private set { _myCenterIndex = value; }
                }


                /// <summary>
                /// Unlike most settings here, the threshold has a public setter.
                /// </summary>
                public int MyConfidenceThreshold
                {
                        get { return _myConfidenceThreshold; }
                        set { _myConfidenceThreshold = value; }
                }

                public float MyFreqRes
                {
                        // This is the MHz size of one step. Window edges are whole multiples of it
                        // away from the center.
                        get { return _myFreqRes; }
                        private set { _myFreqRes = value; }
                }

                /// <summary>
                /// the exclusive maximum density an x sample may be off from its desired count before causing automatic disqualification of the device
                /// </summary>
                public int MyHeight
                {
                        get { return _myHeight; }
                        private set { _myHeight = value; }
                }

                /// <summary>
                /// The maximum distance a sample may be off in the count dimension, before causing automatic disqualification of the device being tested 
                /// </summary>
                public int MyMaxDistance
                {
                        get { return _myMaxDistance; }
                        private set { _myMaxDistance = value; }
                }               

                /// <summary>
                /// returns the minimum density that all spectral samples must contain
                /// </summary>
                public float MyMinDensity
                {
                        get { return _myMinDensity; }
                        private set { _myMinDensity = value; }
                }

                /// <summary>
                /// the name of the <see cref="ClassifierSignature"/> as it appears in the .sdds file
                /// </summary>
                public string MyName
                {
                        get { return _myName; }
                        set { _myName = value; }
                }

                /// <summary>
                /// straight across amplitude line for the signature 
                /// </summary>
                public float[] MySignatureAmplitudeLine
                {
                        get { return _mySignatureAmplitudeLine; }
                        private set { _mySignatureAmplitudeLine = value; }
                }

                public ClassifierSignatureCategory MySignatureCategory
                {
                        get { return _mySignatureCategory; }
                        private set { _mySignatureCategory = value; }
                }

                /// <summary>
                /// the exclusive maximum distance an x sample may be off from its center value before causing autmoatic disqualification of the device
                /// </summary>
                public int MyWidth
                {
                        get { return _myWidth; }
                        private set { _myWidth = value; }
                }

                private bool _itsIsEnabled;
                private bool _itsIsUserDefined;
                private List<float> _myCenterFreqArray;

                private int _myCenterIndex;
                private float _myFreqRes;

                private int _myHeight;
                private int _myMaxDistance;
                private float _myMinDensity;
                private string _myName;
                private float[] _mySignatureAmplitudeLine;
                private ClassifierSignatureCategory _mySignatureCategory;
                private int _myWidth;

                /// <summary>
                /// The left edge lies MyCenterIndex steps below the center. For example, a center
                /// of 2437 with resolution 0.5 and center index 4 gives 2435.
                /// </summary>
                public float LeftEdgeMhz(int index)
                {
                        return _myCenterFreqArray[index] - (_myFreqRes * this._myCenterIndex);
                }

                /// <summary>
                /// takes an index and converts into a window right edge freq in megahertz relative to the sdds file
                /// 
                /// </summary>
                /// <param name="index"></param>
                /// <returns></returns>
                public float RightEdgeMhz(int index)
                {
                        // The right edge lies MyWidth - 1 - MyCenterIndex steps above the center,
                        // so the window spans MyWidth steps. For example, a width of 9 with center
                        // index 4 and resolution 0.5 gives 2437 + 2 = 2439.
                        return _myCenterFreqArray[index] + (_myFreqRes * (_myWidth - 1 - _myCenterIndex));
                }
        }
}
