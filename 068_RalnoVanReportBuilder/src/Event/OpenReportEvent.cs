/*
 * Declares an event class typed on OpenReportEventArgs. That class is an EventArgs subclass
 * holding one file name given to its constructor. Its setter is internal, so outside this assembly
 * the name is read-only after construction.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.ReportBuilder.Event
{
    public class OpenReportEvent : BaseEvent<OpenReportEventArgs> { }

    public class OpenReportEventArgs : System.EventArgs
    {
        #region Properties
        private string fileName;

        public string ItsFileName
        {
            get { return fileName; }
            internal set { fileName = value; }
        }
        #endregion

        #region Constructors
        public OpenReportEventArgs(string fileName)
        {
            this.ItsFileName = fileName;
        }
        #endregion
    }
}
