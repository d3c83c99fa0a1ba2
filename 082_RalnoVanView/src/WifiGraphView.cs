/*
 * Time graph set up for Wi-Fi signal strength: a -100 to -20 "Rssi" axis with legend, ticks and
 * labels on. It starts empty, showing messages that ask for at least one network to be selected.
 */
namespace RalnoVan.View
{
    public class WifiGraphView: TimeGraphView
    {

        public WifiGraphView()
        {
            InitializeThis();
            ItsMaxAmplitude = -20f;
            ItsMinAmplitude = -100f;
        }

        protected override string ItsYAxisUnit
        {
            get { return "Rssi"; }
        }
        
        private void InitializeThis()
        {
            Name = "Wifi";
            ItsEmptyRectangleMessage1 = "Nothing To Report";
            ItsEmptyRectangleMessage2 = "(Select at least one network above)";
            ItsViewIsEmpty = true;

            ItsShowLegend = true;

            ItsDrawBottomTicks = true;
            ItsDrawLeftTicks = true;
            ItsDrawRightTicks = true;

            ItsDrawXAxisLabels = true;
            ItsDrawYAxisLabels = true;
        }
    }
}
