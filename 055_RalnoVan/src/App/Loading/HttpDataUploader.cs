/*
 * Implements IDataPointUploader. It holds fixed header names, the JSON content type, the base
 * address and the POST verb, plus an authorization value, session id and endpoint that each
 * instance keeps.
 */
namespace App.Loading
{
    using System;

    using RalnoVan.Leanalytics;
    using RalnoVan.Leanalytics.DataPoints;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    internal partial class HttpDataUploader : IDataPointUploader
    {
        /// <summary>
        /// Custom header names, sent alongside the JSON content type.
        /// </summary>
        private const string AuthorizationHeader = "authorization-api";

        private const string SessionIdHeader = "session-id";

        private const string JsonContentType = "application/json";

        private const string BaseUrl = "https://analytics.example/api/v3/";

        private const string PostMethod = "POST";

        private readonly string authorization;

        private readonly string sessionId;

        private readonly string endpoint;

        /// <summary>
        /// Because it is static, every instance shares one callback, and it starts null.
        /// </summary>
        private static AsyncCallback requestCallback = null;
    }
}
