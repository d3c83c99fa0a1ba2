using System;
using System.Collections.Generic;
using System.Text;

namespace RalnoVan.Model.Interface
{
    /// <summary>
    /// Provides a window of time, and the interaction with an IDataModel, for
    /// showing a subset of data at a time.
    /// </summary>
    public interface IDataWindow : IDisposable
    {
        /// <summary>
        /// initializes the dataCollection for The active session within the datawindow
        /// </summary>
        DataWindowElementCollection ItsActiveElementCollection { get; set; }

        /// <summary>
        /// The time the DataWindow will use as the head time when advancing through the file.
        /// </summary>
        DateTime ItsHeadTime { get; set; }

        /// <summary>
        /// initializes the dataCollection for the Inactive session within the datawindow
        /// </summary>
        DataWindowElementCollection ItsInactiveElementCollection { get; set; }

        /// <summary>
        /// The time the datawindow will use as the tail
        /// </summary>
        DateTime ItsTailTime { get; }

        /// <summary>
        /// The amount of time the DataWindow will set the head and tail to when calling PlayFile.
        /// </summary>
        TimeSpan ItsTimeSpan { get; set; }

        /// <summary>
        /// Clears datapoints in DataWindow
        /// </summary>
        void ClearData();

        /// <summary>
        /// Copies the data and clones it into a separate collection.
        /// </summary>
        /// <param name="session">the session we need to copy the data from</param>
        IEnumerable<IDataElement> GetClonedData(ISessionInfo session);

        /// <summary>
        /// gets the number of data elements in the active session regardless of duration
        /// </summary>
        /// <param name="itsSessionInfo">the session to query</param>
        /// <returns>the number of data elements in a session</returns>
        int GetDataCount(ISessionInfo itsSessionInfo);

        /// <summary>
        /// plays back device, and adds new data model as the Data model type to track in the data window
        /// </summary>
        void PlayDevice();

        /// <summary>
        /// Loads the data for the given span.
        /// </summary>
        /// <param name="span">The length in Minutes to be loaded.</param>
        /// <returns>true if there is data to play in the new span, otherwise false.</returns>
        bool PlayFile(TimeSpan span);

        /// <summary>
        /// Any setter of ItsTimeSpan or ItsHeadTime that should take effect on loaded data is
        /// followed by one of the reload members, since the properties alone only hold values.
        /// </summary>
        void Reconfigure();

        /// <summary>
        /// ItsTailTime has only a getter, so this and ResetTail are the only members here that move
        /// the tail without also passing a head time.
        /// </summary>
        void ResetTailTime();

        /// <summary>
        /// Rewinds the HeadTime and TailTime by this amount of time, and also resets the internal
        /// variables that keeps track of how many datapoints have been streamed.
        /// </summary>
        /// <param name="headTime">the time to rewind to</param>
        /// <param name="rewindBy">how far back to look in the file.</param>
        void Rewind(DateTime headTime, TimeSpan rewindBy);

        /// <summary>
        /// publishes an event that the data window has been altered so any windows
        /// that are subscribed to data window events can act accordingly
        /// </summary>
        void PublishDataWindowAlteredEvent();

        /// <summary>
        /// sets new values of headTime and tailTime
        /// </summary>
        /// <param name="headTime">new head time</param>
        /// <param name="span">the desired timespan</param>
        void UpdateTimes(DateTime headTime, TimeSpan span);

        /// <summary>
        /// Kept apart from ResetTailTime; the two are separate members of the contract, so an
        /// implementation must provide both.
        /// </summary>
        void ResetTail();

        /// <summary>
        /// assists in debugging sweep data so a dump of some of the data can be completed.
        /// </summary>
        /// <param name="i">a count of datapoints (in non live mode) to retrieve</param>
        /// <returns>a string dump of the sweep data</returns>
        StringBuilder GetSweepSqlDumpOfSize(int i);

        /// <summary>
        /// tells the viewmodels to update their data.
        /// </summary>
        void Refresh();
    }
}
