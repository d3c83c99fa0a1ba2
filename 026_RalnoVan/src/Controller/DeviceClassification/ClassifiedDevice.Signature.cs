using System.Linq;

namespace RalnoVan.Controller.DeviceClassification
{
    /// <summary>
    /// The older classification engine's names for a device (026 Controller/DeviceClassification's engine, which
    /// matches the older signatures): a device found by a signature, with its score, the centre index it was found
    /// at and its amplitude; its edges under the engine's spelling. Its frequency is still the classifier's, so a
    /// device made from a signature alone has none (nothing built makes that engine).
    /// </summary>
    public partial class ClassifiedDevice
    {
        public ClassifiedDevice(ClassifierSignature signature, float score, int centerIndex, float amplitude)
            : this()
        {
            MyClassifierSignature = signature;
            MyScore = score;
            _sampleIndex = centerIndex;
            MyAmplitude = amplitude;
        }

        public ClassifierSignature MyClassifierSignature { get; private set; }

        public float MyLeftEdgeFreqMHz
        {
            get { return MyLeftEdgeFreqMhz; }
            set { MyLeftEdgeFreqMhz = value; }
        }

        public float MyRightEdgeFreqMHz
        {
            get { return MyRightEdgeFreqMhz; }
            set { MyRightEdgeFreqMhz = value; }
        }
    }

    /// <summary>The older engine sorts its filter of devices by their left edges.</summary>
    public static class ClassifiedDeviceCollectionEngineNames
    {
        extension(ClassifiedDeviceCollection devices)
        {
            public void Sort()
            {
                var sorted = devices.OrderBy(d => d.MyLeftEdgeFreqMhz).ToList();
                devices.Clear();
                devices.AddRange(sorted);
            }
        }
    }
}
