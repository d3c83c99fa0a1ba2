/*
 * Holds the settings for one line drawn over time: brush, dash style, width, the time-keyed
 * samples, the drawing size, the time window and the Y-axis range.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using RalnoVan.NetworksPresenter.Windows.Drawing;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public class DataOverTimeLineDescriptor
    {
        public SolidColorBrush ItsBrush { get; set; }
        public DashStyle ItsDashStyle { get; set; }
        /// <summary>
        /// SortedList keeps the samples in ascending timestamp order.
        /// </summary>
        public SortedList<DateTime, float> ItsData { get; set; }
        public double ItsLineWidth { get; set; }

        public SizeParameters ItsSize { get; set; }

        public TimeSpan ItsTimeSpan { get; set; }

        public DateTime ItsEndTimeStamp { get; set; }

        /// <summary>
        /// These two properties give the value range of the Y axis.
        /// </summary>
        public float ItsYAxisMin { get; set; }
        public float ItsYAxisMax { get; set; }
    }
}
