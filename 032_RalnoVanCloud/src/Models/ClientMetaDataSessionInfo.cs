namespace RalnoVan.Cloud.Models
{
  /// <summary>
  /// The site that client metadata gathered now belongs to.
  /// </summary>
  public class ClientMetaDataSessionInfo
  {
    public ClientMetaDataSessionInfo(SiteInfo siteInfo)
    {
      ItsSiteInfo = siteInfo;
    }

    public SiteInfo ItsSiteInfo { get; }
  }
}
