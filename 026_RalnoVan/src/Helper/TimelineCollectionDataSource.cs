/*
 * Holds the timeline lines for the RSSI-over-time graph: per-line lists of (time, RSSI) pairs,
 * plus a color and a selection flag for each line. These three lists are parallel, so index i in
 * each describes the same line. Drawing code reads ItsFloatLines, which caches the lines with
 * times turned into seconds relative to ItsEndTime, and ItsMaxXValue, which comes from
 * ItsTimeSpan. MoveSelectedLineToEnd reorders all three lists together and clears the float cache.
 * Set ItsEndTime before the first read of ItsFloatLines, because the cache keeps whatever end time
 * was current when it was built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Infrastructure.Drawing;
using RalnoVan.Drawing;
using RalnoVan.NetworksPresenter.Windows.Drawing;

namespace RalnoVan.Helper
{
    /// <summary>
    /// Makes up the whole collection for timeline data (number of lines to be graphed, x and y components of the coordinates,
    /// color of the points, etc.)  Must be thread safe.
    /// </summary>
	public class TimelineCollectionDataSource
	{

        #region Members
        /// <summary>
        /// Lock object to make the data source thread safe.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Max x val in the graph; negative until it is computed.
        /// </summary>
        private float _itsMaxXValue = -1f;
        #endregion

        #region Constructor / Destructor

        public TimelineCollectionDataSource()
        {
            Initialize();
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Helper function for instantiating variables within the constructor.
        /// </summary>
        private void Initialize()
        {
            // Only the three lists are created here. ItsEndTime and ItsTimeSpan keep their default
            // values until a caller sets them.
            this.ItsTimeLines = new List<List<KeyValuePair<DateTime, Int32>>>();
            this.ItsLineColors = new List<Color>();
            this.ItsSelectedStates = new List<bool>();
        }
        #endregion

        #region IDataSource Methods Implementation

        private List<List<KeyValuePair<float, int>>> _itsFloatLines = null;
        public List<List<KeyValuePair<float, Int32>>> ItsFloatLines
        {
            get
            {
                // The cache is built only on the first read after it is null. Editing ItsTimeLines
                // or ItsEndTime directly does not rebuild it. Assigning null, or calling
                // MoveSelectedLineToEnd, forces a rebuild.
                return _itsFloatLines ?? (_itsFloatLines = ConvertToFloatLines());
            }
            set
            {
                _itsFloatLines = value;
            }
        }

        /// <summary>
		///This function casts dates into floats so that programs for drawing
        /// the graph do not have to compute with dates.
		/// </summary>
        internal List<List<KeyValuePair<float, Int32>>> ConvertToFloatLines()
        {
            List<List<KeyValuePair<float, Int32>>> retLists = new List<List<KeyValuePair<float, int>>>();

            // The lock keeps MoveSelectedLineToEnd from reordering ItsTimeLines while this loop
            // reads it.
            lock (_lock)
            {
                foreach (List<KeyValuePair<DateTime, Int32>> timeLines in this.ItsTimeLines)
                {
                    IEnumerable<KeyValuePair<float, Int32>> subLines =
                        timeLines.Select(coll => DateTimeToFloat(coll));
                    retLists.Add(subLines.ToList());
                }
            }
            return retLists;
        }

		/// <summary>
		/// Moves the Selected Line to the end of the List, keeping the order of all the other lines.
		/// </summary>
		public void MoveSelectedLineToEnd()
		{
			lock (_lock)
			{
				int selectedIndex = -1;
				for (int i = 0; i < ItsTimeLines.Count; ++i)
				{
					// Only the first selected line moves. ItsSelectedStates must be at least as
					// long as ItsTimeLines, or this index throws.
					if (ItsSelectedStates[i])
					{
						selectedIndex = i;
						break;
					}
				}

				// With no selection, nothing changes and the float cache is kept.
				if (selectedIndex == -1)
					return;
				// The same remove-and-append is applied to colors, states and lines, so they stay
				// aligned. Example: three lines with index 0 selected end up in the order 1, 2, 0.
				Color swaptempColor = ItsLineColors[selectedIndex];
				ItsLineColors.RemoveAt(selectedIndex);
				ItsLineColors.Add(swaptempColor);

				bool swaptempState = ItsSelectedStates[selectedIndex];
				ItsSelectedStates.RemoveAt(selectedIndex);
				ItsSelectedStates.Add(swaptempState);

				List<KeyValuePair<DateTime, Int32>> swaptempList = ItsTimeLines[selectedIndex];
				ItsTimeLines.RemoveAt(selectedIndex);
				ItsTimeLines.Add(swaptempList);
                _itsFloatLines = null;
			}
		}
		/// <summary>
		/// Converts a Time to a seconds value relative to ItsEndTime.
		/// </summary>
		/// <param name="kvp"> The rssi at a given time.</param>
		/// <returns>The time relative to ItsEndTime, as a float</returns>
		private KeyValuePair<float, int> DateTimeToFloat(KeyValuePair<DateTime, Int32> kvp)
		{
			DateTime temp = kvp.Key;
			// Points before ItsEndTime become negative seconds. Example: with the end at 12:00:10,
			// a reading at 12:00:04 maps to -6.0.
			TimeSpan span = temp.Subtract(this.ItsEndTime);

			double timePeriod = span.TotalSeconds;
			return new KeyValuePair<float, int>((float)timePeriod, kvp.Value);
		}
        #endregion

        #region Properties
        /// <summary>
        /// A list of tuples, (coordinate, data), where coordinate is time of rssi collection and data is 
        /// the rssi readining at that time.  Each list within the main list corresponds to an algorithm.
        /// </summary>
        public List<List<KeyValuePair<DateTime, Int32>>> ItsTimeLines { get; set; }

		/// <summary>
		///List of all the colors, corresponding to the timeline lines.
		/// </summary>
		public List<Color> ItsLineColors { get; set; }

		/// <summary>
		/// List of the selection states of the Timelines.
		/// </summary>
		public List<bool> ItsSelectedStates { get; set; }

        /// <summary>
        /// Gets or sets the end time.
        /// </summary>
        public DateTime ItsEndTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the time span.
        /// </summary>
        public TimeSpan ItsTimeSpan
        {
            get;
            set;
        }

        /// <summary>
		/// Maximum value in the x axis of all points
        /// </summary>
       
        public float ItsMaxXValue
        {
            get
            {
                //setting it up here in the getter instead of the constructor
                //so we don't have to remember to call the constructor.
                if (_itsMaxXValue < 0)
                    _itsMaxXValue = (float)this.ItsTimeSpan.TotalSeconds;
                return _itsMaxXValue;
            }

            set { _itsMaxXValue = value; }
        }

        /// <summary>
        /// Size parameters used to draw the graph, width
        /// and height typically.
        /// </summary>
        public SizeParameters ItsSizeParameters { get; set; }        
        #endregion

        
    } // end class TimelineCollectionDataSource
} // end namespace RalnoVan.Helper
