/*
 * Holds version details for binding: an updated-version string, an updated flag, the current
 * version and a restart command, all exposed as plain settable properties.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using System.Windows.Input;
using RalnoVan.Infrastructure.ViewModels;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider;
using RalnoVan.WiFi;
using RalnoVan.Infrastructure.Windows.Bootup;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    /// <summary>
    /// With no contract given, MEF exports this under its own type.
    /// </summary>
    [Export]
    public class VersionViewModel : NotificationObject
    {
        private readonly IEventAggregator _eventAggregator;
        private string _isUpdatedVersion;
        private bool _hasVersionUpdatedFlag;
        private ILocalizer _localizer;
        private ApplicationInformationBase _applicationInformation;
        private string _publicVersion;
        private ICommand _restartAppCommand;

        /// <summary>
        /// These auto-properties simply store what callers assign, with no checks or computed
        /// values.
        /// </summary>
        public string ItsUpdatedVersion { get; set; }

        public bool ItsHasUpdatedFlag { get; set; }

        public string ItsCurrentVersion { get; set; }

        public ICommand ItsRestartAppCommand { get; set; } 
    }
}
