using RalnoVan.Controller;
using RalnoVan.Controller.DeviceClassification;

namespace RalnoVan.View
{
    /// <summary>
    /// The oldest view collection's feed members (026 NullView's null density view overrides them): the view is
    /// real; it configures itself from the device's session and takes its density data from the aggregator's
    /// events, so the older configure and update calls find nothing left to do.
    /// </summary>
    public partial class DensityView
    {
        /// <summary>The older classifier controller hands the view its devices, outline and picked signature.</summary>
        public ClassifiedDeviceCollection MyClassifiedDeviceCollection { get; set; }

        public DensityOutlineCreator MyDensityOutlineCreator { get; set; }

        public ClassifierSignature MyClassifierSignature { get; set; }

        public virtual bool IsNull
        {
            get { return false; }
        }

        public virtual void ConfigureForIsc()
        {
        }

        public virtual void UpdateView(TopoColorMap map, int[] current, int[] max, float[] average)
        {
        }
    }
}
