/*
 * Sets out an abstract base for license handling whose services arrive through MEF [Import]
 * fields, not a constructor. Those fields stay null until a composition container composes the
 * concrete instance, so nothing should read them before then. Subclasses must implement
 * HandleInvalidLicense, the only abstract member, and can reach the protected license field and
 * the protected imported services directly. A nested static class groups the constant key strings
 * under one name.
 */
using RalnoVan.Inssider.Helpers.UI;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Properties;
using RalnoVan.Inssider.UI;
using RalnoVan.Inssider.ViewModels;
using RalnoVan.Inssider.Windows;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Leanalytics.Events;
using RalnoVan.Leanalytics.Helper;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.LicenseModule.Events;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.LicenseModule.Services;
using System.ComponentModel.Composition;
using System.Windows;

namespace RalnoVan.Inssider.Services
{
    public abstract class InssiderLicenseService
    {
        private ApplicationRegistrationInfo _appRegistrationInfo;
        private bool _UpdatedAppLicense;
        private bool _LastStatus;
        protected License _license;

        #region Properties
        /// <summary>
        /// Composition matches this import by its declared type. If no matching export exists, or
        /// more than one does, composing the instance fails.
        /// </summary>
        [Import]
        protected BaseInssiderRegistrationInfoProvider _appRegistrationInfoProvider;
        [Import]
        protected IEventAggregator _eventAggregator;
        [Import]
        protected ILeanalyticsLogger _analyticsLogger;
        [Import]
        protected IRegistrationInputHandler _licenseRegistrationHandler;
        [Import]
        protected IAppFeatureProvider _appFeatureProvider;
        [Import]
        protected ILicenseReactivator _licenseReactivator;
        [Import]
        private LicenseRefresher _licenseRefresher;
        private bool _licenseIsExpiring;

        internal static class LeanalyticsStrings
        {
            public const string LICENSE_TYPE = "license-type";
            public const string TRIAL_DAYS_REMAINING = "license-trial-days-remaining";
            public const string ENTITLEMENT_EXPIRATION = "license-entitlement-expiration";
            public const string ERROR_RESPONSE = "license-error-response";
            public const string LICENSE_FEEDBACK = "license-window-feedback";
        }

        #endregion

        /// <summary>
        /// Each concrete subclass decides what happens when a license is judged invalid, and
        /// receives that license instance as the argument.
        /// </summary>
        protected abstract void HandleInvalidLicense(License license);
    }
}
