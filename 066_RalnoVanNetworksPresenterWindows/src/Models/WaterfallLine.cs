/*
 * Holds one waterfall row, a timestamp with an int array stored by reference, so the fields can't
 * be reassigned but the array's contents stay writable.
 */
using System;

namespace RalnoVan.NetworksPresenter.Windows.Models
{
    public class WaterfallLine
    {
        private readonly int[] rssi;
        private readonly DateTime timestamp;

        public int[] ItsRssi
        {
            get
            {
                return rssi;
            }
        }

        public DateTime ItsTimestamp
        {
            get
            {
                return timestamp;
            }
        }

        public WaterfallLine(DateTime time, int[] rssi)
        {
            timestamp = time;
            this.rssi = rssi;
        }
    }
}
