using System.ComponentModel.Composition;
using RalnoVan.Cloud.Resources;

namespace RalnoVan.Cloud.Properties
{
    /// <summary>
    /// Exports the cloud addresses of <see cref="Settings"/> under the names the cloud services
    /// import them by.
    /// </summary>
    public class CloudUrlExports
    {
        [Export(CloudMagicStrings.SITE_DATA_URL)]
        public string ItsSiteDataUrl => Settings.Default.siteDataUrl;

        [Export(CloudMagicStrings.AP_ALIAS_URL)]
        public string ItsApAliasUrl => Settings.Default.apAliasUrl;

        [Export(CloudMagicStrings.SNAPSHOTS_SITE_BASE_URL)]
        public string ItsSnapShotSiteBaseUrl => Settings.Default.snapShotSiteBaseUrl;
    }
}
