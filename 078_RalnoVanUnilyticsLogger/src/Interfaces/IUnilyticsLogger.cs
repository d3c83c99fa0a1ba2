/*
 * Declares the contracts for an analytics logger and its helpers. Events are logged as string
 * property maps, a client posts data to a server either as an object dictionary or as a raw
 * string, and collectors supply system, product or app-close data as string maps.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace RalnoVan.UnilyticsLogger.Interfaces;

public interface IUnilyticsLogger
{
    Task LogAsync(
        string eventType,
        Dictionary<string, string> eventProperties = null,
        Dictionary<string, string> userProperties = null);

    void Use(IUnilyticsLoggerClient client, Dictionary<string, string> extraSessionData = null);

    Task<bool> LogAppStoppedAsync(bool withError, IEnumerable<IAppDataCollector> collectors = null);
}

public interface ISystemInfoCollector
{
    /// <summary>
    /// ref lets an implementation add entries to the caller's dictionary or replace it with a new
    /// instance that the caller then sees.
    /// </summary>
    void CollectSystemInfo(ref Dictionary<string, string> infoCollection);
}

public interface IProductInfoCollector
{
    void CollectProductInfo(ref Dictionary<string, string> infoCollection);
}

public interface IAppDataCollector
{
    Dictionary<string, string> CollectAppCloseData();
}

public interface IUnilyticsLoggerClient
{
    Task<HttpResponseMessage> PostDataAsync(Dictionary<string, object> dict);

    Task<HttpResponseMessage> PostDataAsync(string data);
}
