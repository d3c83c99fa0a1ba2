using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace RalnoVan.UnilyticsLogger.Services;

/// <summary>
/// The analytics logger the programs compose: each event goes, with the session's system and
/// product facts, to the client handed to <see cref="Use"/>, which alone knows the server. Before
/// a client is set nothing is sent.
/// </summary>
[Export(typeof(IUnilyticsLogger))]
[PartCreationPolicy(CreationPolicy.Shared)]
public class UnilyticsLoggerService : IUnilyticsLogger
{
    public const string EVENT_PROPERTIES_KEY = "event_properties";

    public const string USER_PROPERTIES_KEY = "user_properties";

    public const string WITH_ERROR_KEY = "with_error";

    private IUnilyticsLoggerClient _client;

    private Dictionary<string, string> _sessionData = new Dictionary<string, string>();

    [ImportMany(AllowRecomposition = true)]
    public IEnumerable<ISystemInfoCollector> SystemInfoCollectors { get; set; } = Enumerable.Empty<ISystemInfoCollector>();

    [ImportMany(AllowRecomposition = true)]
    public IEnumerable<IProductInfoCollector> ProductInfoCollectors { get; set; } = Enumerable.Empty<IProductInfoCollector>();

    public void Use(IUnilyticsLoggerClient client, Dictionary<string, string> extraSessionData = null)
    {
        var sessionData = new Dictionary<string, string>();
        foreach (var collector in SystemInfoCollectors)
            collector.CollectSystemInfo(ref sessionData);
        foreach (var collector in ProductInfoCollectors)
            collector.CollectProductInfo(ref sessionData);
        if (extraSessionData != null)
            foreach (var pair in extraSessionData)
                sessionData[pair.Key] = pair.Value;

        _sessionData = sessionData;
        _client = client;
    }

    public async Task LogAsync(
        string eventType,
        Dictionary<string, string> eventProperties = null,
        Dictionary<string, string> userProperties = null)
    {
        await PostAsync(eventType, eventProperties, userProperties).ConfigureAwait(false);
    }

    public async Task<bool> LogAppStoppedAsync(bool withError, IEnumerable<IAppDataCollector> collectors = null)
    {
        var closeData = new Dictionary<string, string> { { WITH_ERROR_KEY, withError.ToString() } };
        foreach (var collector in collectors ?? Enumerable.Empty<IAppDataCollector>())
        {
            var data = collector.CollectAppCloseData();
            if (data != null)
                foreach (var pair in data)
                    closeData[pair.Key] = pair.Value;
        }

        var response = await PostAsync(MagicStrings.APP_STOPPED_EVENT, closeData, null).ConfigureAwait(false);
        return response != null && response.IsSuccessStatusCode;
    }

    /// <summary>
    /// The event with its properties; the user properties carry the session data, which the
    /// caller's own entries override. A failed post is written to the trace and reported as null.
    /// </summary>
    private async Task<HttpResponseMessage> PostAsync(string eventType, Dictionary<string, string> eventProperties, Dictionary<string, string> userProperties)
    {
        var client = _client;
        if (client == null)
            return null;

        var user = new Dictionary<string, string>(_sessionData);
        if (userProperties != null)
            foreach (var pair in userProperties)
                user[pair.Key] = pair.Value;

        var data = new Dictionary<string, object>
        {
            { MagicStrings.EVENT_TYPE_KEY, eventType },
            { EVENT_PROPERTIES_KEY, eventProperties ?? new Dictionary<string, string>() },
            { USER_PROPERTIES_KEY, user }
        };

        try
        {
            return await client.PostDataAsync(data).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            Trace.TraceWarning("Unilytics event {0} not posted: {1}", eventType, ex.Message);
            return null;
        }
    }
}
