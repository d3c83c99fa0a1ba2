namespace RalnoVan.inSSIDer.View.Utilities
{
    public static class ColorUtilities
    {
        /// <summary>
        /// The text colour of a signal in dBm: green from -60, yellow from -75, orange from -85,
        /// red below.
        /// </summary>
        public static string GetSignalColor(int rssi)
        {
            if (rssi >= -60)
                return "#32CD32";
            if (rssi >= -75)
                return "#FFD700";
            if (rssi >= -85)
                return "#FF8C00";
            return "#FF3030";
        }
    }
}
