/*
 * Sends a report string as the body of a POST to a configured URL, puts the API key in the
 * x-api-key header, and returns the raw RestSharp response so the caller can judge the outcome.
 */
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

        public virtual async Task<RestResponse> SaveReportAsync(string report)
        {
            var request = new RestRequest("", Method.Post);
            request.AddHeader("x-api-key", m_reportApiKey);

            request.AddParameter("technicianId", report, ParameterType.RequestBody);

            // A new client is built on each call with a one-minute timeout, and the empty resource
            // on the request means the POST goes to the base URL itself.
            var client = new RestClient(new RestClientOptions(m_reportUrl) { Timeout = TimeSpan.FromMinutes(1.0) });

            var response = await client.ExecuteAsync(request).ConfigureAwait(false);

            return response;
        }
    }
}
