/*
 * Keeps a window of wifi data bounded by a tail and a head timestamp, with StartTimeStamp as the
 * earliest time either bound may take. Initialize takes the earliest time from the incoming wifi
 * and sweep data and then places the head and tail, depending on whether a live device is active.
 * Each movement method first changes the head and/or tail and then calls InternalUpdateCollection.
 * That call replaces MyWifiDataContainer with whatever IncomingWifiCollection returns for the
 * range, passing the head first and the tail second. Count and every caller therefore see only the
 * result of the latest query, and Clear empties the container that is about to be replaced.
 */
using System;
using System.Linq;
using RalnoVan.Model.Wifi;
using RalnoVan.WiSpy;
using RalnoVan.Model;
using log4net;
using log4net.Config;

namespace RalnoVan.Controller
{
    /// <summary>
    /// A class that is used to collect and store wifi data,
    /// and colates it with the timestamps that it was taken at.
    /// </summary>
    public sealed class DataWindowWifiCollection : IDisposable
    {
        #region Members
        /**
         *  CLASS VARIABLES
         */

        /** The logger for this class. */
        private static ILog Logger;

        /** The start or head time of our current SweepCollection. */
        private DateTime m_HeadTimeStamp;

        /** The end or tail time of our current SweepCollection. */
        private DateTime m_TailTimeStamp;

        /** Represents the actual start/earliest time of the last device/file opened. */
        private DateTime m_startTimeStamp;

        /** As the name says, this holds the associated WifiData along with it's timestamp so its easy to correlate WifiData with the time it was taken at. */
        private WifiDataContainer m_WifiDataContainer;

        #endregion

        #region Properties
        /**
         *  PROPERTIES
         */

        /**
         * The current number of wifi data entries, shortcut for MyWifiDataContainer.MyWifiDataInfoList.Count
         */
        public int Count
        {
            get
            {
                // The value comes from whichever container the last query returned, so it changes
                // after every movement method rather than as data arrives.
                return this.MyWifiDataContainer.MyWifiDataInfoList.Count;
            }
        }

        /** Sets the head timestamp of the SweepCollection */
        private DateTime HeadTimeStamp
        {
            get
            {
                return m_HeadTimeStamp;
            }
            set
            {
                m_HeadTimeStamp = value;
            }
        }

        private static ILog MyLogger
        {
            get
            {
                // The logger is created lazily on first use, and the log4net configuration is
                // loaded at that point.
                if (null == Logger)
                {
                    XmlConfigurator.Configure();
                    Logger = LogManager.GetLogger("RalnoVan.Controller.DataWindowWifiCollection");
                }
                return Logger;
            }
        }

        /** Sets the tail timestamp of the SweepCollection */
        private DateTime TailTimeStamp
        {
            get
            {
                return m_TailTimeStamp;
            }
            set
            {
                m_TailTimeStamp = value;
            }
        }

        private DateTime StartTimeStamp
        {
            get
            {
                return m_startTimeStamp;
            }
            set
            {
                m_startTimeStamp = value;
            }
        }

        /** Holds the associated WifiData along with it's timestamp so its easy to correlate WifiData with the time it was taken at. */
        public WifiDataContainer MyWifiDataContainer
        {
            get
            {
                return m_WifiDataContainer;
            }
            set
            {
                m_WifiDataContainer = value;
            }
        }
        #endregion

        #region Methods

        public DataWindowWifiCollection()
        {
            // The container has to exist before Initialize runs, because Initialize starts by
            // calling Clear on it.
            MyWifiDataContainer = new WifiDataContainer();
            Initialize();
        }

        /// <summary>
        /// Cleans up the resources used by this collection.
        /// </summary>
        public void Dispose()
        {
            Clear();
        }

        /// <summary>
        /// Removes all wifi data from within the collection.
        /// </summary>
        public void Clear()
        {
            MyWifiDataContainer.Clear();
        }

        /// <summary>
        /// Retrieves the Start, Head and Tail times from the current device/file that we're pointing to.
        /// </summary>
        public void Initialize()
        {
            // Initialize only sets timestamps and runs no query, so the container stays empty
            // until a movement method or update method is called.
            Clear();

            // Default case - start is the current time, or the start of the wifi data if there is any.
            StartTimeStamp = System.DateTime.Now;
            // The wifi start time is used only when wifi entries exist. With no entries the start
            // stays at the current time, so later sweeps cannot be earlier than an unrelated
            // default.
            if ( IncomingWifiCollection.Instance.Count > 0 )
            {
                StartTimeStamp = IncomingWifiCollection.Instance.MyStartTime;
            }

            // Now, check all the times we got from sweeps, and if they're older
            // than the default start time, use them instead.
            if ( IncomingSweepCollection.Instance.IsInitialized )
            {
                if ( IncomingSweepCollection.Instance.MySweepData.Count > 0 )
                {
                    // The first sweep is taken as the earliest one, and it replaces the start only
                    // when it is older. Example: wifi start 10:00:05 and first sweep 10:00:02 give
                    // a start of 10:00:02.
                    DateTime sweepTime = IncomingSweepCollection.Instance.MySweepData[0].MyTimestamp;
                    if ( sweepTime < StartTimeStamp )
                    {
                        StartTimeStamp = sweepTime;
                    }
                }
            }

            // If we have a device, then set current time as head without consideration for
            // startTime stamp, the head moves when it is displayed on screen a second at a time.
            // if we don't have a device then start = head = tail = start of file.
            Device device = WiSpyDeviceManager.Instance.MyActiveDevice;
            // With a live device the window ends now and reaches back one DataWindow span. For
            // example, with a 60 s span the tail is set 60 s before the current time. Without a
            // device the window has zero width at the start of the data.
            if ( null != device )
            {
                HeadTimeStamp = System.DateTime.Now;
                TailTimeStamp = HeadTimeStamp - DataWindow.Instance.MyTimeSpan;
            }
            else
            {
                HeadTimeStamp = StartTimeStamp;
                TailTimeStamp = StartTimeStamp;
            }
        }

        /**
         * Move the seek cursor to a given time, update associated duration metadata,
         * clean up old data that is now out of scope and query for new data modified
         * by this head movement.
         */
        public void MoveHeadAndQuery( DateTime headTime, TimeSpan span )
        {
            // The fields are written directly, and unlike SetTimeSpanAndQuery the tail here is not
            // clipped to StartTimeStamp.
            m_HeadTimeStamp = headTime;
            // When the head is DateTime.MinValue the span is not subtracted, and the window
            // collapses to zero width at that head.
            if ( m_HeadTimeStamp > DateTime.MinValue )
            {
                m_TailTimeStamp = m_HeadTimeStamp - span;
            }
            else
            {
                m_TailTimeStamp = m_HeadTimeStamp;
            }

            // Retrieve new wifi data
            Clear();
            InternalUpdateCollection();
        }

        public void ResetTailAndQuery()
        {
            // Only the tail moves, and it moves back to the start. The head stays where it was, so
            // the query covers everything from the start up to the current head.
            m_TailTimeStamp = StartTimeStamp;
            Clear();
            InternalUpdateCollection();
        }

        /// <summary>
        /// This method is used to 'shift' the time span windows backwards in time
        /// while maintaining the size of the collection.
        /// The new endpoints are clipped to the start of the device/file.
        /// </summary>
        /// <param name="rewindTimeSpan">The TimeSpan to shift backwards.</param>
        /// <returns>The new TimeSpan.</returns>
        public TimeSpan RewindAndQuery( TimeSpan rewindTimeSpan )
        {
            // The query runs with the head and tail as they were before the shift. Count below
            // therefore describes the pre-rewind window, and this method runs no query after the
            // bounds change.
            Clear();
            InternalUpdateCollection();

            // The rewind is applied only if the shifted head stays at or after the start. Example:
            // start 10:00:00, head 10:05:00 and a rewind of 2 min give a head of 10:03:00.
            if ( (HeadTimeStamp - rewindTimeSpan) >= StartTimeStamp )
            {
                HeadTimeStamp = HeadTimeStamp - rewindTimeSpan;

                // Outside of auto mode, the tail is moved back from the head timestamp
                if ( !DataWindow.Instance.AutoMode )
                {
                    // In auto mode only the head moves and the tail keeps its value. Otherwise the
                    // tail is rebuilt from the new head.
                    TailTimeStamp = HeadTimeStamp;

                    // If we found results when we did the query, reduce the tail timestamp by the appropriate amount
                    if ( Count != 0 )
                    {
                        // Example continuing from above: a head of 10:03:00 with a 5 min span
                        // gives 09:58:00, which the next check clips to the 10:00:00 start.
                        TailTimeStamp = TailTimeStamp - DataWindow.Instance.MyTimeSpan;
                        if ( TailTimeStamp < StartTimeStamp )
                        {
                            TailTimeStamp = StartTimeStamp;
                        }
                    }
                        // If we found nothing, reset the tail timestamp to the start timestamp
                    else
                    {
                        TailTimeStamp = StartTimeStamp;
                    }
                }
            }
            else
            {
                // When the rewind would pass the start, the window is pinned to it. The head is
                // set 1 ms after the start so that it stays strictly after the tail.
                HeadTimeStamp = StartTimeStamp + TimeSpan.FromMilliseconds( 1 );
                TailTimeStamp = StartTimeStamp;
            }
            // The returned span has a floor of 10 s. A 1 ms window returns 10 s, while a 3 min
            // window returns 3 min.
            TimeSpan reducedTimeSpan = HeadTimeStamp - TailTimeStamp;
            return reducedTimeSpan > TimeSpan.FromSeconds( 10 ) ? reducedTimeSpan : TimeSpan.FromSeconds( 10 );
        }

        /// <summary>
        /// Set's the tail time a timeSpan behind the head time, also update the current duration.
        /// </summary>
        /// <param name="span">The span behind the head time</param>
        public void SetTimeSpanAndQuery( TimeSpan span )
        {
            // Example: head 10:03:00, span 5 min and start 10:00:00 give 09:58:00, which is then
            // clipped up to 10:00:00.
            TailTimeStamp = HeadTimeStamp - span;

            if ( TailTimeStamp < StartTimeStamp )
            {
                TailTimeStamp = StartTimeStamp;
            }

            Clear();
            InternalUpdateCollection();
        }

        /// <summary>
        /// Used to update the collection with information from a device, this will set the tail and head timestamps of the collection and then query the new wifi data.
        /// </summary>
        public void UpdateDeviceDataCollection()
        {
            // set the tail of the collection.
            this.TailTimeStamp = this.HeadTimeStamp;
            // Move the head of the collection forwards to the current time.
            this.HeadTimeStamp = System.DateTime.Now;

            // Each call moves the previous head to the tail and the head to now, so each query
            // covers only the time since the last call. There is no Clear, because the query
            // result replaces the container anyway.
            InternalUpdateCollection();
        }

        /// <summary>
        /// Used to update the collection with information from a file, this will set the tail and head timestamps of the collection and then query the new wifi data.
        /// </summary>
        /// <param name="timeDelta">The time difference since the sweep that the file is on currently, in other words how much time is passing this frame.</param>
        /// <returns>False once the head has reached the current time.</returns>
        public bool UpdateFileDataCollection( TimeSpan timeDelta )
        {
            // Set the tail of the collection.
            this.TailTimeStamp = this.HeadTimeStamp;
            // Move the head of the collection forwards a given time.
            this.HeadTimeStamp = this.HeadTimeStamp + timeDelta;

            // Playback cannot run past the present. Example: head 11:59:59.5 plus a 1 s delta,
            // with the current time at 12:00:00, clamps the head to 12:00:00 and returns false.
            // The query still runs, so that last partial interval is loaded.
            if ( this.HeadTimeStamp > System.DateTime.Now )
            {
                HeadTimeStamp = System.DateTime.Now;
                InternalUpdateCollection();
                return false; // Tell the caller to stop, the head has reached the current time.
            }
            else
            {
                InternalUpdateCollection();
                return true;
            }
        }

        /// <summary>
        /// Used to query the IWC for an update of wifi data.
        /// </summary>
        private void InternalUpdateCollection()
        {
            // Now querry the wifi collection fresh based on these timestamps
            this.MyWifiDataContainer = IncomingWifiCollection.Instance.CollectWifiDataBetweenTimestamps( this.HeadTimeStamp, this.TailTimeStamp );
        }
        #endregion
    }
}
