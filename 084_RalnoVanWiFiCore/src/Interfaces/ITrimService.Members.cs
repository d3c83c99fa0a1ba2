using RalnoVan.WiFi.Core.Services;

namespace RalnoVan.WiFi.Core.Interfaces
{
    public partial interface ITrimService
    {
        /// <summary>
        /// Raised with the time before which data should be trimmed.
        /// </summary>
        event TrimService.TrimDataDelegate TrimDataEvent;

        void ActivateTrimService();
        void DeActivateTrimService();
    }
}
