using System.Collections.Generic;
using System.Linq;
using NewerSignature = RalnoVan.DeviceClassification.ClassifierSignature;
using NewerCategory = RalnoVan.DeviceClassification.ClassifierSignatureCategory;

namespace RalnoVan.Controller.DeviceClassification
{
    /// <summary>
    /// The older classifier controller's capture and merge of a signature, joined to the built newer signature
    /// (RalnoVan.DeviceClassification.ClassifierSignature, of the same fields): a signature captured from the
    /// outline between two indices, and the merge of another one into this, are the newer one's, copied back.
    /// </summary>
    public partial class ClassifierSignature
    {
        public ClassifierSignature(string name, ClassifierSignatureCategory signatureCategory, float[] parentOutlineArray,
            float[] parentDensityArray, int firstIndex, int lastIndex)
            : this()
        {
            CopyFrom(new NewerSignature(name, (NewerCategory)signatureCategory, parentOutlineArray, parentDensityArray, firstIndex, lastIndex));
        }

        internal ClassifierSignature(NewerSignature signature)
            : this()
        {
            CopyFrom(signature);
        }

        public bool Combine(ClassifierSignature classifierSignature)
        {
            NewerSignature combined = ToNewer();
            bool result = combined.Combine(classifierSignature.ToNewer());
            CopyFrom(combined);
            return result;
        }

        private NewerSignature ToNewer()
        {
            return new NewerSignature(null, MyName, (NewerCategory)MySignatureCategory, IsUserDefined, MyFreqRes, MyWidth, MyHeight,
                MyConfidenceThreshold, MyMaxDistance, MyMinDensity, MyCenterIndex, MyCenterFreqArray.ToList(),
                (float[])MySignatureAmplitudeLine.Clone());
        }

        private void CopyFrom(NewerSignature signature)
        {
            MyName = signature.MyName;
            MySignatureCategory = (ClassifierSignatureCategory)signature.MySignatureCategory;
            IsUserDefined = signature.IsUserDefined;
            IsEnabled = signature.IsEnabled;
            MyFreqRes = signature.MyFreqRes;
            MyWidth = signature.MyWidth;
            MyHeight = signature.MyHeight;
            MyConfidenceThreshold = signature.MyConfidenceThreshold;
            MyMaxDistance = signature.MyMaxDistance;
            MyMinDensity = signature.MyMinDensity;
            MyCenterIndex = signature.MyCenterIndex;
            MyCenterFreqArray = signature.MyCenterFreqArray == null ? null : new List<float>(signature.MyCenterFreqArray);
            MySignatureAmplitudeLine = signature.MySignatureAmplitudeLine;
        }
    }

    /// <summary>
    /// The older classifier controller clones the outline's steps and densities as the arrays they once were.
    /// </summary>
    public static class OutlineListClones
    {
        extension(List<int> values)
        {
            public object Clone() => values.Select(v => (float)v).ToArray();
        }

        extension(List<float> values)
        {
            public object Clone() => values.ToArray();
        }
    }
}
