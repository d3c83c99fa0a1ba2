namespace RalnoVan.Local.Wifi
{
    public partial class WifiLogger
    {
        /// <summary>
        /// A scan cycle of the device manager: the logger runs (Start) from its begin to its end (Stop).
        /// </summary>
        public void BeginScanCycle()
        {
            Start();
        }

        public void EndScanCycle()
        {
            Stop();
        }
    }
}
