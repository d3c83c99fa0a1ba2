namespace App.Loading
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Threading;

    using RalnoVan.Leanalytics.DataPoints;

    using Newtonsoft.Json;

    /// <summary>
    /// Posts a batch of data points as JSON to its endpoint under the analytics address, with the authorization and
    /// session id headers; the answer's status is the result's first and last status (no retry is made).
    /// </summary>
    internal partial class HttpDataUploader
    {
        internal HttpDataUploader(string authorization, string sessionId, string endpoint)
        {
            this.authorization = authorization;
            this.sessionId = sessionId;
            this.endpoint = endpoint;
        }

        public UploadResult SendBatch(IEnumerable<LeanalyticsDataPoint> dataPoints)
        {
            HttpStatusCode status = Post(dataPoints);
            return new UploadResult { InitialStatus = status, RetryCount = 0, FinalStatus = status };
        }

        /// <summary>
        /// Sends the batch on a worker thread; nothing waits for its result.
        /// </summary>
        public void QueueBatch(IEnumerable<LeanalyticsDataPoint> dataPoints)
        {
            List<LeanalyticsDataPoint> batch = dataPoints.ToList();
            ThreadPool.QueueUserWorkItem(state => SendBatch(batch));
        }

        private HttpStatusCode Post(IEnumerable<LeanalyticsDataPoint> dataPoints)
        {
            var request = (HttpWebRequest)WebRequest.Create(BaseUrl + endpoint);
            request.Method = PostMethod;
            request.ContentType = JsonContentType;
            request.Headers[AuthorizationHeader] = authorization;
            request.Headers[SessionIdHeader] = sessionId;
            byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(dataPoints));
            try
            {
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    return response.StatusCode;
                }
            }
            catch (WebException e)
            {
                // No answer at all (no connection) leaves the status unset.
                var failed = e.Response as HttpWebResponse;
                return failed != null ? failed.StatusCode : default(HttpStatusCode);
            }
        }
    }
}
