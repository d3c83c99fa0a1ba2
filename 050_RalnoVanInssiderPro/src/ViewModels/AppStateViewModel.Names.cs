using RalnoVan.Tonic.Common.Enums;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.InssiderPro.ViewModels
{
    /// <summary>
    /// The name <see cref="AppStateViewModel"/> reads the scanning hardware by: the capture type the scanning
    /// state model holds.
    /// </summary>
    internal static class AppStateViewModelNames
    {
        extension(ScanningStateModel model)
        {
            public TonicCaptureType ItsScannerType => model.ItsCaptureType;
        }
    }
}
