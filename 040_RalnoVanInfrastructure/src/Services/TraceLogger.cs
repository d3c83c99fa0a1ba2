/*
 * Adds a trace listener to Debug.Listeners on the first EnableTraceWriting call, and removes and
 * disposes it on Dispose. The file name is combined with the common application data folder and
 * passed to the virtual GetDefaultTraceListener, whose base version ignores the path.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace RalnoVan.Infrastructure.Services
{
    [Obsolete("Use DebugLoggerHandler instead")]
    public class TraceLogger : IDisposable
    {
        private TraceListener itsTraceListener;
        private string _itsLogFilename;

        public string ItsLogFilename
        {
            get { return _itsLogFilename; }
            private set { _itsLogFilename = value; }
        }

        public TraceLogger(string logFilename)
        {
            ItsLogFilename = logFilename;
        }

        public virtual void EnableTraceWriting()
        {
            if (itsTraceListener != null)
            {
                // A listener already exists, so repeated calls add nothing.
                return;
            }

            string path = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                ItsLogFilename);
            itsTraceListener = GetDefaultTraceListener(path);

            Debug.Listeners.Add(itsTraceListener);
        }

        public virtual void Dispose()
        {
            if (itsTraceListener != null)
            {
                Debug.Listeners.Remove(itsTraceListener);
                // The field is not cleared, so calling EnableTraceWriting after Dispose returns
                // early and adds no listener.
                itsTraceListener.Dispose();
            }
        }

        protected virtual TraceListener GetDefaultTraceListener(string path)
        {
            return new DefaultTraceListener();
        }
    }
}
