/*
 * View model for the settings window. Its threshold property reads the service on every get, so it
 * always reports the threshold currently in force.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Services;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace RalnoVan.Inssider.Windows.ViewModels
{
    [Export]
    public partial class SettingsWindowViewModel : NotificationObject
    {
        private readonly SignalThresholdService _signalThresholdService;
        private readonly IUnilyticsLogger _unilyticsLogger;

        public int ItsSignalThreshold => _signalThresholdService.ItsSignalThreshold;
    }
}
