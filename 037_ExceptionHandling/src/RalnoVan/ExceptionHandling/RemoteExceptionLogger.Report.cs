using System;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace RalnoVan.ExceptionHandling
{
    /// <summary>
    /// The report form of the logger that Chanalyzer's exception handler uses: it posts one report
    /// (the exception, the user's own words and the whole stack trace) to the reporting service whose
    /// base address it is handed.
    /// </summary>
    public partial class RemoteExceptionLogger
    {
        public RemoteExceptionLogger(Uri serviceBaseAddress)
        {
            ItsServiceBaseAddress = serviceBaseAddress;
        }

        public Uri ItsServiceBaseAddress { get; }

        /// <summary>
        /// Posts the report as JSON to the service's base address. A failed post is traced and
        /// dropped: the report is sent from the crash path, which must not fail on its account.
        /// </summary>
        public virtual void SendReport(Exception e, string userText, string stackTrace)
        {
            var report = JsonConvert.SerializeObject(new
            {
                ExceptionType = e.GetType().FullName,
                e.Message,
                UserText = userText,
                StackTrace = stackTrace
            });

            try
            {
                using (var client = new WebClient { Encoding = Encoding.UTF8 })
                {
                    client.Headers[HttpRequestHeader.ContentType] = "application/json";
                    client.UploadString(ItsServiceBaseAddress, report);
                }
            }
            catch (WebException we)
            {
                System.Diagnostics.Trace.TraceError(we.Message);
            }
        }
    }
}
