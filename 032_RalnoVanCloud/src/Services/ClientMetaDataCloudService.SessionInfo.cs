using RalnoVan.Cloud.Models;

namespace RalnoVan.Cloud.Services
{
    public partial class ClientMetaDataCloudService
    {
        /// <summary>
        /// The site the session service has checked in.
        /// </summary>
        public ClientMetaDataSessionInfo SessionInfo { get; set; }
    }
}
