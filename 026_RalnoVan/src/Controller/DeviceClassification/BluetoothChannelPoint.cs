/*
 * Pairs a target Bluetooth frequency in megahertz with the closest index found for it; both values
 * are set only by the constructor.
 */
namespace RalnoVan.Controller.DeviceClassification
{
    public class BluetoothChannelPoint
    {
        private int _itsClosestIndex;
        private float _itsTargetBluetoothMhz;

        /// <summary>
        /// The arguments come as frequency then index, the reverse of the order in which the
        /// properties are assigned.
        /// </summary>
        public BluetoothChannelPoint(float freq, int closestIndex)
        {
            ItsClosestIndex = closestIndex;
            ItsTargetBluetoothMhz = freq;
        }

        public int ItsClosestIndex
        {
            get { return _itsClosestIndex; }
            private set { _itsClosestIndex = value; }
        }

        public float ItsTargetBluetoothMhz
        {
            get { return _itsTargetBluetoothMhz; }
            private set { _itsTargetBluetoothMhz = value; }
        }
    }
}
