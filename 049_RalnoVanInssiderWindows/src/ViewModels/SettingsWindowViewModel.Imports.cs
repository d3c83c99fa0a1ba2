using System.ComponentModel.Composition;
using RalnoVan.Inssider.Services;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace RalnoVan.Inssider.Windows.ViewModels
{
    public partial class SettingsWindowViewModel
    {
        [ImportingConstructor]
        public SettingsWindowViewModel(SignalThresholdService signalThresholdService, IUnilyticsLogger unilyticsLogger)
        {
            _signalThresholdService = signalThresholdService;
            _unilyticsLogger = unilyticsLogger;
        }
    }
}
