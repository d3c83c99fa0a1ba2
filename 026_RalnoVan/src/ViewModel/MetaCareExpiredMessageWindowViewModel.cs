/*
 * Backs a message window with two commands that open web pages. One opens a FAQ link taken from
 * resources. The other logs a renew event to the analytics logger, then opens a purchase URL built
 * from the license's cached product key. Both are DelegateCommands created in the constructor
 * around private handlers.
 */
using RalnoVan.Html;
using RalnoVan.Helper;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Services;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Input;

namespace RalnoVan.ViewModel
{
    using License = RalnoVan.LicenseModule.Models.License;
    public class MetaCareExpiredMessageWindowViewModel : NotificationObject
    {
        private readonly License license;
        private readonly MagpieAnalyticsLogger analyticsLogger;

        public ICommand ItsWhatIsMetaCareCommand { get; set; }

        public ICommand ItsRenewMetaCareCommand { get; set; }

        public MetaCareExpiredMessageWindowViewModel([NotNull] License license, [NotNull] MagpieAnalyticsLogger analyticsLogger)
        {
            this.license = license;
            this.analyticsLogger = analyticsLogger;

            ItsWhatIsMetaCareCommand = new DelegateCommand(WhatIsMetaCare);
            ItsRenewMetaCareCommand = new DelegateCommand(RenewMetaCare);
        }

        private void WhatIsMetaCare()
        {
            string faq = RalnoVan.Resources.Properties.Resources.MetaCareFAQUrl;
            LinkHelper.OpenLink(faq, "WhatIsMetaCare");
        }

        private void RenewMetaCare()
        {
            // Logging comes before the link is opened, so the event is recorded even if opening
            // the URL throws.
            analyticsLogger.LogRenewMetaCareEvent();
            string buyNowUrl = BuyNowDirector.GetManagerUrl(license.ItsUserRegistrationInfo.ItsCachedProductKey);
            LinkHelper.OpenLink(buyNowUrl, "RenewMetaCare");
        }
    }
}
