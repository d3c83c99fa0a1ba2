/*
 * Collects time-axis label entries, each pairing a label string with a center value, the value
 * step between labels and a selected time span, in a list that callers can read or replace whole.
 */
using System.Collections.Generic;
using RalnoVan.NetworksPresenter.Windows.Models;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public class TimeAxisDescriptor
    {
        /// <summary>
        /// Shared by the list setter and Add, so appending an element and swapping in a new list
        /// never interleave.
        /// </summary>
        private readonly object itsLock = new object();

        private List<TimeAxisDescriptorElement> itsAxisDescriptorList;
        public List<TimeAxisDescriptorElement> ItsAxisDescriptorList
        {
            get { return itsAxisDescriptorList; }
            set
            {
                lock(itsLock)
                {
                    itsAxisDescriptorList = value;
                }
            }
        }
        
        public TimeAxisDescriptor()
        {
            ItsAxisDescriptorList = new List<TimeAxisDescriptorElement>();
        }

        public void Add(string label, float centerValue, float valueStep, float timeSpan)
        {
            var element = new TimeAxisDescriptorElement();
            element.ItsCenterValue = centerValue;
            element.ItsLabelString = label;
            element.ItsValueStepBetweenLabels = valueStep;
            element.ItsSelectedTimeSpan = timeSpan;
            
            lock(itsLock)
            {
                ItsAxisDescriptorList.Add(element);
            }
        }
    }
}
