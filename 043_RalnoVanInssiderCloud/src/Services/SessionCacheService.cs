/*
 * Exported to MEF as ISessionCacheService, this service keeps a web requester, a profiles path, an
 * app settings accessor and cancel-minutes settings for sending cached sessions.
 */
namespace RalnoVan.Inssider.Cloud.Services
{
  using System.ComponentModel.Composition;

  using RalnoVan.Infrastructure.Interfaces;
  using RalnoVan.Inssider.Cloud.Events;
  using RalnoVan.Inssider.Cloud.Interfaces;
  using RalnoVan.Inssider.Cloud.Models;
  using RalnoVan.WiFi.Core.LocationMap;

  using Newtonsoft.Json;

  using RestSharp;

  [Export(typeof(ISessionCacheService))]
  public class SessionCacheService : ISessionCacheService
  {
    /// <summary>
    /// Get-only, so it can be assigned only during construction.
    /// </summary>
    public int ItsCacheSendCancelMinutes { get; }
    private readonly IWebRequester itsWebRequester;
    private string itsProfilesPath;
    private IAppSettingsAccessor itsAppSettingsAccessor;
    private readonly int itsSessionCacheSendCancelMinutes;
  }
}
