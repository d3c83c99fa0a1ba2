/*
 * Plain mutable holder for the data a waterfall view needs: a list of float arrays (ItsRssiMap), a
 * two-dimensional int colour map, a per-sweep reading count, and current and maximum line counts.
 * No property checks its value or relates it to another.
 */
using System.Collections.Generic;
using RalnoVan.Wifi;

namespace RalnoVan.View
{
    public class WaterfallDataDefinition
    {
        List<float[]> itsRssiMap;
        private int[,] itsColorMap;
        private int itsDeviceModelReadingsPerSweep;
        private int itsNumberOfWaterfallLines;
        private int itsMaxWaterfallLines;

        /// <summary>
        /// Leaves both collections null and all counts zero until callers assign them.
        /// </summary>
        public WaterfallDataDefinition()
        {}
                
       
        public List<float[]> ItsRssiMap
        {
            get { return itsRssiMap; }
            set { itsRssiMap = value; }
        }  
        public int[,] ItsColorMap
        {
            get { return itsColorMap; }
            set { itsColorMap = value; }
        } 
        public int ItsDeviceModelReadingsPerSweep
        {
            get { return itsDeviceModelReadingsPerSweep; }
            set { itsDeviceModelReadingsPerSweep = value; }
        }
        public int ItsNumberOfWaterfallLines
        {
            get { return itsNumberOfWaterfallLines;}
            set { itsNumberOfWaterfallLines = value;}
        }

        public int ItsMaxWaterfallLines
        {
            get { return itsMaxWaterfallLines; }
            set { itsMaxWaterfallLines = value; }
        }
    }

    
}
