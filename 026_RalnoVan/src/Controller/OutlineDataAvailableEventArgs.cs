using System;
using System.Collections.Generic;
using RalnoVan.WiSpy;
using RalnoVan.Model;
using RalnoVan.Model.TimeWindow;

namespace RalnoVan.Controller
{
    /// <summary>
    /// Provides event args to update the ItsDataWindow bottom outline display.
    /// </summary>
    public class OutlineDataAvailableEventArgs : EventArgs
    {

        /// <summary>
        /// This object is one half of the ItsDataWindow outline. Each point is measured
        /// in pixels from lowest to highest frequency bin. 
        /// 
        /// The value of each point in ItsInflectionLine is the top of visible
        /// data to draw in that frequency bin.
        /// </summary>
        public List<int> ItsInflectionLine { get { return itsInflectionLine; } }

        /// <summary>
        /// This object is one half of the ItsDataWindow outline. Each point is measured
        /// in pixels from lowest to highest frequency bin. 
        /// 
        /// The value of each point in ItsUtilizationLine is the bottom of visible
        /// data to draw in that frequency bin.
        /// </summary>
        public List<int> ItsUtilizationLine { get { return itsUtilizationLine; } }

        /// <summary>
        /// This object is one half of the ItsDataWindow. Each point is measured
        /// in decibel milliwatts from lowest to highest frequency bin. 
        /// </summary>
        public List<float> ItsAveragePowerLine { get { return itsAveragePowerLine; } }

        private readonly List<int> itsInflectionLine;
        private readonly List<int> itsUtilizationLine;
        private readonly List<float> itsAveragePowerLine;

        public OutlineDataAvailableEventArgs(List<int> inflectionLine,
                                        List<int> utilizationLine,
                                        List<float> averagePowerLine)
        {
            itsInflectionLine = inflectionLine;
            itsUtilizationLine = utilizationLine;
            itsAveragePowerLine = averagePowerLine;
        }
    }
}
