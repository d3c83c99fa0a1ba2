using System;
using System.IO;

namespace RalnoVan.Infrastructure.Windows.Services
{
    public partial class TraceTextFileLoggerHandler
    {
        /// <summary>
        /// Single-instance mode: every run writes its trace into this handler's one log file
        /// (LogPath), after the lines of earlier runs.
        /// </summary>
        public void UseSingleLogFile()
        {
            EnableTraceWriting();
        }

        /// <summary>
        /// The log file under the company's folder in local application data: the file name this
        /// handler was given, else the handler's name with ".log".
        /// </summary>
        private string LogPath(string company, string handlerName)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), company ?? string.Empty);
            return Path.Combine(folder, string.IsNullOrEmpty(ItsLogFilename) ? handlerName + ".log" : ItsLogFilename);
        }
    }
}
