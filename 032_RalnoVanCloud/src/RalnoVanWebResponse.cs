using System.Net;

namespace RalnoVan.Cloud
{
    /// <summary>
    /// The answer of one cloud call: status, body and whether the status counts as success. A
    /// status of 0 means that no HTTP answer arrived at all.
    /// </summary>
    public class RalnoVanWebResponse
    {
        public HttpStatusCode StatusCode { get; set; }

        public string Content { get; set; }

        public bool IsSuccess { get; set; }

        /// <summary>
        /// The status as the cache upload judges it.
        /// </summary>
        public WebResponseCode TheWebResponseCode
        {
            get
            {
                switch ((int)StatusCode)
                {
                    case 0:
                        return WebResponseCode.NetworkError;
                    case 401:
                        return WebResponseCode.Unauthorized;
                    case 429:
                        return WebResponseCode.RateLimited;
                }
                return IsSuccess ? WebResponseCode.Success : WebResponseCode.Failed;
            }
        }

        /// <summary>
        /// The status as the session upload and the site lookup judge it.
        /// </summary>
        public HttpRequestResult GetHttpRequestResult()
        {
            switch (StatusCode)
            {
                case HttpStatusCode.Created:
                    return HttpRequestResult.Created;
                case HttpStatusCode.NoContent:
                    return HttpRequestResult.NoContent;
                case HttpStatusCode.Unauthorized:
                    return HttpRequestResult.Unauthorized;
                case HttpStatusCode.Forbidden:
                    return HttpRequestResult.Forbidden;
            }
            if (StatusCode == 0)
            {
                return HttpRequestResult.NetworkError;
            }
            return IsSuccess ? HttpRequestResult.Success : HttpRequestResult.Failed;
        }

        public string GetResponseString()
        {
            return Content;
        }
    }
}
