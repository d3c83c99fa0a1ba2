using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Tonic.Common.Interfaces;

namespace RalnoVan.Monolith.Windows.ViewModels {
    public partial class AboutWindowViewModel {
        internal const string LICENSE_WARNING = "This copy is not licensed.";
        internal const string RENEW_STRING = "Renew your subscription";

        /// <summary>
        /// The program's name and version, and what the program's licence answer says of the account: a warning and
        /// the renewal link unless its licence is valid.
        /// </summary>
        [ImportingConstructor]
        public AboutWindowViewModel(IEventAggregator eventAggregator, ApplicationInformationBase applicationInformation, IAuthService authService, SweepDeviceStatusViewModel sweepDeviceStatusViewModel) {
            _eventAggregator = eventAggregator;
            _applicationInformation = applicationInformation;
            _myAuthService = authService;
            _sweepDeviceStatusViewModel = sweepDeviceStatusViewModel;

            ItsTitle = _applicationInformation.GetName();
            ItsHeader = _applicationInformation.GetName();
            ItsLicenseStrings = new List<string> { _myAuthService.ActiveUser?.ItsEmail ?? string.Empty };
            ItsSubscriptionStrings = new List<string>();
            ItsHasLicenseFlag = _myAuthService.IsUserLicensed();
            if (!ItsHasLicenseFlag) {
                ItsLicenseWarning = LICENSE_WARNING;
                ItsRenewUrl = cs_renewUrl;
                ItsRenewString = RENEW_STRING;
            }
        }
    }
}
