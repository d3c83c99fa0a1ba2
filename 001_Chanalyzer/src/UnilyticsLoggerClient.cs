using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using RalnoVan.UnilyticsLogger.Interfaces;

/// <summary>
/// The analytics client the bootstrapper hands to the logger (server address, app version, API
/// version). Plain: it sends nothing anywhere and answers every post as not delivered.
/// </summary>
internal sealed class UnilyticsLoggerClient : IUnilyticsLoggerClient
{
    private readonly Uri _serverUri;
    private readonly string _appVersion;
    private readonly uint _apiVersion;

    public UnilyticsLoggerClient(Uri serverUri, string appVersion, uint apiVersion)
    {
        _serverUri = serverUri;
        _appVersion = appVersion;
        _apiVersion = apiVersion;
    }

    public Task<HttpResponseMessage> PostDataAsync(Dictionary<string, object> dict)
    {
        return NotDelivered();
    }

    public Task<HttpResponseMessage> PostDataAsync(string data)
    {
        return NotDelivered();
    }

    private Task<HttpResponseMessage> NotDelivered()
    {
        return Task.FromResult(new HttpResponseMessage(HttpStatusCode.ServiceUnavailable)
        {
            RequestMessage = new HttpRequestMessage(HttpMethod.Post, _serverUri)
        });
    }
}
