/*
 * Backs the MetaCare-expired message: it keeps the principal and the analytics logger and exposes
 * two notifying commands, what-is and renew. It has no Export attribute, so it is not itself an
 * MEF export.
 */
using System.Windows.Input;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Monolith.Windows.Magpie;
using RalnoVan.Services;
using RalnoVan.Tonic.Common.Interfaces;

namespace RalnoVan.Monolith.Windows.ViewModels {
    public partial class MetaCareExpiredMessageWindowViewModel : NotificationObject {
        private readonly IPrincipal _principal;
        private readonly MagpieAnalyticsLogger _analyticsLogger;
        private ICommand _whatIsMetaCareCommand;
        private ICommand _renewMetaCareCommand;

        public ICommand ItsWhatIsMetaCareCommand { get { return _whatIsMetaCareCommand; } set { _whatIsMetaCareCommand = value; NotifyPropertyChanged(); } }
        public ICommand ItsRenewMetaCareCommand { get { return _renewMetaCareCommand; } set { _renewMetaCareCommand = value; NotifyPropertyChanged(); } }
    }
}
