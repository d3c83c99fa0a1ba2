using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// The assessment page's SSID thresholds panel (the three band charts and the network list); its view reads nothing of it in code.
    /// </summary>
    [Export]
    public class AssessmentPageSsidThresholdsViewModel : NotificationObject
    {
    }
}
