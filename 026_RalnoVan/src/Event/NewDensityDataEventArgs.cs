using System;
using RalnoVan.View.DataContext;

namespace RalnoVan.Event
{
    /// <summary>
    /// The definitions the density processor last built, with the highest RSSI seen since its last rebuild.
    /// </summary>
    public class NewDensityDataEventArgs : EventArgs
    {
        public NewDensityDataEventArgs(DensityMapDefinition densityMapDefinition, ConfigDataDefinition configDataDefinition,
            DensityTraceDefinition densityTraceDefinition, int maxRssiEver)
        {
            ItsDensityMapDefinition = densityMapDefinition;
            ItsConfigDataDefinition = configDataDefinition;
            ItsDensityTraceDefinition = densityTraceDefinition;
            ItsMaxRssiEver = maxRssiEver;
        }

        public DensityMapDefinition ItsDensityMapDefinition { get; private set; }

        public ConfigDataDefinition ItsConfigDataDefinition { get; private set; }

        public DensityTraceDefinition ItsDensityTraceDefinition { get; private set; }

        public int ItsMaxRssiEver { get; private set; }
    }
}
