/*
 * Holds the settings for one plotted line as plain get/set properties over private fields, with no
 * validation or derived values: a brush, dashed and selected flags, a list of time-and-int
 * samples, a size, a time span and a time stamp.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using RalnoVan.NetworksPresenter.Windows.Drawing;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public class RssiOverTimeLineDescriptor
    {
        private SolidColorBrush color;
        private bool dashedLineFlag;
        private List<KeyValuePair<DateTime, int>> data;
        private bool selectedLineFlag;
        private SizeParameters size;
        private TimeSpan timeSpan;
        private DateTime timeStamp;

        public SolidColorBrush ItsColor
        {
            get { return color; }
            set { color = value; }
        }

        public bool ItsDashedLineFlag
        {
            get { return dashedLineFlag; }
            set { dashedLineFlag = value; }
        }

        /// <summary>
        /// The getter hands out the stored list reference itself, so changes a caller makes to it
        /// are seen by every other holder of that reference; it stays null until set.
        /// </summary>
        public List<KeyValuePair<DateTime, int>> ItsData
        {
            get { return data; }
            set { data = value; }
        }

        public bool ItsSelectedLineFlag
        {
            get { return selectedLineFlag; }
            set { selectedLineFlag = value; }
        }

        public SizeParameters ItsSize
        {
            get { return size; }
            set { size = value; }
        }

        public TimeSpan ItsTimeSpan
        {
            get { return timeSpan; }
            set { timeSpan = value; }
        }

        public DateTime ItsTimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }
    }
}
