/*
 * Abstract base for the licence service. It keeps the registration info, the licence and the
 * expiry state, and takes its registration-info provider, registration handler, event aggregator
 * and analytics logger from MEF. It leaves the reaction to an invalid licence to derived classes
 * such as WinssiderLicenseService. LeanalyticsStrings holds the analytics key names used for
 * licence data.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Leanalytics;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.LicenseModule;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Leanalytics.Helper;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Properties;
using Action = System.Action;
using Path = System.IO.Path;

namespace RalnoVan.Inssider.Services
{
    using License = RalnoVan.LicenseModule.Models.License;
    public abstract partial class InssiderLicenseService
    {
        private ApplicationRegistrationInfo _appRegistrationInfo;
        private bool _isPreviousAppRegistrationInfoExists = false;
        private bool _isLicenseTypeExpired = false;
        private License _itsLicense;

        /// <summary>
        /// Protected so that subclasses can reach the edition's provider.
        /// WinssiderOfficeRegistrationInfoProvider is exported under this base type and fills it.
        /// </summary>
        [Import]
        protected BaseInssiderRegistrationInfoProvider _appRegistrationInfoProvider;
        [Import]
        private IEventAggregator _EventAggregator;
        [Import]
        private ILeanalyticsLogger _leanalyticsLogger;
        [Import]
        protected BaseRegistrationHandler _licenseRegistrationHandler;

        private bool _disposed;

        /// <summary>
        /// Each edition decides here how to react to a licence that is not valid.
        /// </summary>
        protected abstract void HandleInvalidLicense(License license);
    }

    public static class LeanalyticsStrings
    {
        public const string LICENSE_TYPE = "license-type";
        public const string TRIAL_DAYS_REMAINING = "license-trial-days-remaining";
        public const string ENTITLEMENT_EXPIRATION = "license-entitlement-expiration";
        public const string ERROR_RESPONSE = "license-error-response";
        public const string LICENSE_FEEDBACK = "license-window-feedback";
    }
}
