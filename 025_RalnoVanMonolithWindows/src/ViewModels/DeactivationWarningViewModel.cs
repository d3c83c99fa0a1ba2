/*
 * Exported to MEF, it backs the deactivation warning window with a notifying title and keeps the
 * event aggregator, the application information and the auth service it was given, all readonly.
 */
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Tonic.Common.Interfaces;
using Microsoft.Practices.Prism.Commands;
using Ralnovan.Monolith.Windows.Views;

namespace RalnoVan.Monolith.Windows.ViewModels {
    [Export]
    public partial class DeactivationWarningViewModel : NotificationObject {
        private readonly IEventAggregator _eventAggregator;
        private readonly ApplicationInformationBase _applicationInformation;
        private readonly IAuthService _authService;

        private string _title;

        /// <summary>
        /// Raises change notification on every set, whether or not the value is equal.
        /// </summary>
        public string ItsTitle { get { return _title; } set { _title = value; NotifyPropertyChanged(); } }
    }
}
