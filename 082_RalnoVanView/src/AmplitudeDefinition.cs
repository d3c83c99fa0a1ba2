/*
 * Stores two amplitude upper bounds, a float dBm maximum and an integer RSSI maximum, with setters
 * that accept any value unchecked.
 */
namespace RalnoVan.View
{
    public class AmplitudeDefinition
    {
        private float maxDbm;

        private int maxRssi;

        /// <summary>
        /// Both maxima stay zero until their setters are called.
        /// </summary>
        public AmplitudeDefinition()
        { }

        public float ItsMaxDbm
        {
            get
            {
                return maxDbm;
            }
            set
            {
                maxDbm = value;
            }
        }

        public int ItsMaxRssi
        {
            get
            {
                return maxRssi;
            }
            set
            {
                maxRssi = value;
            }
        }
    }
}
