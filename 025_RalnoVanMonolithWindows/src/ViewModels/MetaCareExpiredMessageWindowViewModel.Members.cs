using Microsoft.Practices.Prism.Commands;
using RalnoVan.Html;
using RalnoVan.Monolith.Windows.Resources;
using RalnoVan.Services;
using RalnoVan.Tonic.Common.Interfaces;

namespace RalnoVan.Monolith.Windows.ViewModels {
    public partial class MetaCareExpiredMessageWindowViewModel {
        /// <summary>
        /// Shown when the account's support plan has lapsed: what MetaCare is, and renewal through the account page.
        /// </summary>
        public MetaCareExpiredMessageWindowViewModel(IPrincipal principal, MagpieAnalyticsLogger analyticsLogger) {
            _principal = principal;
            _analyticsLogger = analyticsLogger;
            ItsWhatIsMetaCareCommand = new DelegateCommand(() => LinkHelper.OpenLink(RalnoVan.Resources.Properties.Resources.MetaCareFAQUrl, "WhatIsMetaCare", ProMagicStrings.ApplicationInfo.TONIC_PRODUCT_NAME));
            ItsRenewMetaCareCommand = new DelegateCommand(RenewMetaCare);
        }

        /// <summary>
        /// The renewal is logged before the account page opens, so the click is counted even if opening fails.
        /// </summary>
        private void RenewMetaCare() {
            _analyticsLogger.LogRenewMetaCareEvent();
            LinkHelper.OpenLink(ProMagicStrings.MANAGE_ACCOUNT_URL, "RenewMetaCare", ProMagicStrings.ApplicationInfo.TONIC_PRODUCT_NAME);
        }
    }
}
