/*
 * A time graph control that switches on tick marks along the bottom, left and right edges and
 * labels on both axes, and reports its Y values in dBm.
 */
namespace RalnoVan.View
{
    public class DeviceFinderView : TimeGraphView
    {
        public DeviceFinderView()
        {
            InitializeComponent();

            ItsDrawBottomTicks = true;
            ItsDrawLeftTicks = true;
            ItsDrawRightTicks = true;
            ItsDrawXAxisLabels = true;
            ItsDrawYAxisLabels = true;
        }

        #region Properties

        /// <summary>
        /// Always false here; it is virtual so a derived type can override it.
        /// </summary>
        public virtual bool IsNull
        {
            get { return false; }
        }

        protected override string ItsYAxisUnit
        {
            get { return "dBm"; }
        }

        #endregion

        #region Component Designer Generated Code

        private void InitializeComponent()
        {
            this.Name = "DeviceFinderView";
        }

        #endregion
    }
}
