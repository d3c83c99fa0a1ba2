using System;
using System.Threading.Tasks;

namespace RalnoVan.Infrastructure.Services
{
    public partial class QaService
    {
        /// <summary>
        /// Queues the report of an unhandled exception: LogException runs on the thread pool and
        /// files it under the reporting handler's log file name. Nothing is sent anywhere.
        /// </summary>
        public void PostTaskQueue(Exception ex, string companyName, LoggerHandler handler)
        {
            Task.Run(() => LogException(ex, companyName, handler.ItsLogFilename));
        }
    }
}
