using System;
using System.Threading.Tasks;
using RestSharp;

namespace RalnoVan.Technician.Windows.Services
{
    public class RemoteTechReportSaver
    {
        private readonly string m_reportUrl;
        private readonly string m_reportApiKey;

        public RemoteTechReportSaver(string reportUrl, string reportApiKey)
        {
            m_reportUrl = reportUrl;
            m_reportApiKey = reportApiKey;
        }

        /// <summary>
        /// Virtual so a derived saver can replace the upload.
        /// </summary>
        public virtual async Task<IRestResponse> SaveReportAsync(string report)
        {
            var request = new RestRequest(Method.POST);
            request.AddHeader("x-api-key", m_reportApiKey);

            request.AddParameter("technicianId", report, ParameterType.RequestBody);

            var client = new RestClient(m_reportUrl);
            // The timeout is in milliseconds, so one minute gives 60000.
            client.Timeout = (int)TimeSpan.FromMinutes(1.0).TotalMilliseconds;

            // The continuation is not tied to the caller's context.
            var response = await client.ExecuteTaskAsync(request).ConfigureAwait(false);

            return response;
        }
    }
}
