using System;

namespace RalnoVan.Controller
{
        /// <summary>
        /// The popup under the oldest playback waterfall's names: its head and tail times, and the
        /// mean RSSI of the readings it counted (0 while it holds none), which the waterfall's power
        /// bar shades each popup's strip by.
        /// </summary>
        public partial class DensityPopup
        {
                public DateTime MyHeadTime
                {
                        get { return ItsHeadTime; }
                }

                public DateTime MyTailTime
                {
                        get { return ItsTailTime; }
                }

                public int MyAverageRssi
                {
                        get
                        {
                                if (_myMultidimensionalArray == null)
                                        return 0;
                                long sum = 0;
                                long readings = 0;
                                for (int i = 0; i < _myMultidimensionalArray.GetLength(0); i++)
                                        for (int rssi = 0; rssi < _myMultidimensionalArray.GetLength(1); rssi++)
                                        {
                                                sum += (long)rssi * _myMultidimensionalArray[i, rssi];
                                                readings += _myMultidimensionalArray[i, rssi];
                                        }
                                return readings == 0 ? 0 : (int)(sum / readings);
                        }
                }
        }
}
