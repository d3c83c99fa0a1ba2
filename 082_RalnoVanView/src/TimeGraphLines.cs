/*
 * Holds the lines of a time graph in a SortedList keyed by a 64-bit unsigned number, plus X and Y
 * bounds for the plot. Each nested line owns a list of points, and each point is a value pair of X
 * (time) and Y (magnitude) with an optional time stamp and scan count. Points are added and
 * cleared under a per-line lock, so writers on different threads do not interleave changes to one
 * list. The bounds start from the sentinel values set by ResetMaxValues, which the constructor
 * calls before the list is created.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RalnoVan.View
{
    public partial class TimeGraphLines
    {
        #region Variables

        private float itsMaxXValue;
        private float itsMaxYValue;
        private float itsMinXValue;
        private float itsMinYValue;
        /// <summary>
        /// SortedList keeps entries ordered by key and throws on Add of a duplicate key, so each
        /// key maps to exactly one line.
        /// </summary>
        private SortedList<UInt64, TimeGraphLine> itsTimeGraphLineList;

        #endregion

        #region Constructors

        public TimeGraphLines()
        {
            ResetMaxValues();
            ItsTimeGraphLineList = new SortedList<ulong, TimeGraphLine>();
        }

        #endregion

        #region Variable Access Methods

        public float ItsMaxXValue
        {
            get { return itsMaxXValue; }
            set { itsMaxXValue = value; }
        }

        /// <summary>
        /// The Y bounds are private, unlike the public X bounds, so code outside the class can read
        /// and set only the X range.
        /// </summary>
        private float ItsMaxYValue
        {
            get { return itsMaxYValue; }
            set { itsMaxYValue = value; }
        }

        public float ItsMinXValue
        {
            get { return itsMinXValue; }
            set { itsMinXValue = value; }
        }

        private float ItsMinYValue
        {
            get { return itsMinYValue; }
            set { itsMinYValue = value; }
        }

        public SortedList<UInt64, TimeGraphLine> ItsTimeGraphLineList
        {
            get { return itsTimeGraphLineList; }
            set { itsTimeGraphLineList = value; }
        }

        #endregion

        #region Public

        /// <summary>
        /// The X minimum is reset to 0 rather than to Single.MaxValue, so the X range starts at
        /// zero unless a smaller value is written later. The other three are sentinels: a first Y
        /// value of 42 is below Single.MaxValue and above Single.MinValue, so comparisons against
        /// it would replace both Y bounds.
        /// </summary>
        public void ResetMaxValues()
        {
            ItsMinXValue = 0;
            ItsMaxXValue = Single.MinValue;
            ItsMinYValue = Single.MaxValue;
            ItsMaxYValue = Single.MinValue;
        }

        #endregion

        #region TimeGraphLine class

        /// <summary>
        /// One plotted series with a fixed id set at construction and a colour. The visible and
        /// selected flags start false until outside code sets them.
        /// </summary>
        public class TimeGraphLine
        {

            #region Variables

            /// <summary>
            /// Guards the changes that Clear and AddPoint make to the points list. A reader that
            /// takes the list through ItsPointsList does not take this lock, and the setter
            /// replaces the list without it.
            /// </summary>
            private readonly object itsSerializeLock = new object();
            private List<TimeGraphPoint> itsPointsList = new List<TimeGraphPoint>();
            private String itsName;
            private UInt64 itsIdentifier;
            private bool itsVisibleFlag;
            private Color itsColor;
            private bool itsSelectedFlag;

            #endregion

            #region Constructor

            public TimeGraphLine(UInt64 id, Color color)
            {
                ItsIdentifier = id;
                ItsColor = color;
            }

            #endregion

            #region Variable Access Methods

            public String ItsName
            {
                get { return itsName; }
                set { itsName = value; }
            }

            public List<TimeGraphPoint> ItsPointsList
            {
                get { return itsPointsList; }
                set { itsPointsList = value; }
            }

            public UInt64 ItsIdentifier
            {
                get { return itsIdentifier; }
                private set { itsIdentifier = value; }
            }

            public bool ItsVisibleFlag
            {
                get { return itsVisibleFlag; }
                set { itsVisibleFlag = value; }
            }

            public Color ItsColor
            {
                get { return itsColor; }
                set { itsColor = value; }
            }

            public bool ItsSelectedFlag
            {
                get { return itsSelectedFlag; }
                set { itsSelectedFlag = value; }
            }

            #endregion

            #region Public

            public void Clear()
            {
                lock (itsSerializeLock)
                {
                    ItsPointsList.Clear();
                }
            }

            /// <summary>
            /// Adds a new point to the TimeGraphLine
            /// </summary>
            /// <param name="magnitude">the magnitude of the RSSI</param>
            /// <param name="time">the time that the RSSI was recorded</param>
            public void AddPoint(float magnitude, float time)
            {
                // This shorter overload leaves the time stamp at its default DateTime value and
                // the scan count at zero.
                TimeGraphPoint newTimeGraphPoint = new TimeGraphPoint { ItsYValue = magnitude, ItsXValue = time };
                // The point is built before the lock is taken, so the lock is held only for the
                // Add.
                lock (itsSerializeLock) ItsPointsList.Add(newTimeGraphPoint);
            }

            /// <summary>
            /// Adds a new point to the TimeGraphLine
            /// </summary>
            /// <param name="magnitude">the magnitude of the RSSI</param>
            /// <param name="time">the time that the RSSI was recorded</param>
            /// <param name="timeStamp">the time stamp of the point</param>
            /// <param name="scansSinceLastSeen">scans since the identifer was last seen</param>
            public void AddPoint(float magnitude, float time, DateTime timeStamp, int scansSinceLastSeen)
            {
                TimeGraphPoint newTimeGraphPoint = new TimeGraphPoint
                                                       {
                                                           ItsYValue = magnitude,
                                                           ItsXValue = time,
                                                           ItsTimeStamp = timeStamp,
                                                           ItsScansSinceLastSeen = scansSinceLastSeen
                                                       };
                lock (itsSerializeLock) ItsPointsList.Add(newTimeGraphPoint);
            }

            #endregion

            #region TimeGraphPoint class

            /// <summary>
            /// Being a struct, each point is stored in the list as a copy. Changing a point means
            /// reading it, altering the copy and writing it back by index.
            /// </summary>
            public struct TimeGraphPoint
            {
                #region  Variables

                private float itsYValue;
                private float itsXValue;
                private int itsScansSinceLastSeen;
                private DateTime itsTimeStamp;

                #endregion

                #region Variable Access Methods

                public float ItsYValue
                {
                    get { return itsYValue; }
                    set { itsYValue = value; }
                }

                public float ItsXValue
                {
                    get { return itsXValue; }
                    set { itsXValue = value; }
                }

                public int ItsScansSinceLastSeen
                {
                    get { return itsScansSinceLastSeen; }
                    set { itsScansSinceLastSeen = value; }
                }

                public DateTime ItsTimeStamp
                {
                    get { return itsTimeStamp; }
                    set { itsTimeStamp = value; }
                }

                #endregion
            }

            #endregion

        }

        #endregion

    }
}
