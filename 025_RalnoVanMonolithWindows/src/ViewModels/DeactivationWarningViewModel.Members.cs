using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Tonic.Common.Interfaces;

namespace RalnoVan.Monolith.Windows.ViewModels {
    public partial class DeactivationWarningViewModel {
        [ImportingConstructor]
        public DeactivationWarningViewModel(IEventAggregator eventAggregator, ApplicationInformationBase applicationInformation, IAuthService authService) {
            _eventAggregator = eventAggregator;
            _applicationInformation = applicationInformation;
            _authService = authService;
            ItsTitle = _applicationInformation.GetName();
        }
    }
}
