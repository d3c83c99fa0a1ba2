/*
 * Holds the license state that the Inssider license services share. It keeps a settable License,
 * derives two access checks from it, and imports the registration info provider, registration
 * handler, event aggregator and analytics logger through MEF. LeanalyticsStrings holds constant
 * key strings, all prefixed 'license-'. Warnings 612 and 618, which flag use of obsolete members,
 * are silenced for the rest of the file. Subclasses decide how an invalid license is handled.
 */
using System;
#pragma warning disable 612, 618

using System.Windows;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Infrastructure.Windows.Events;
using RalnoVan.Inssider.Events;
using RalnoVan.Leanalytics;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.LicenseModule.Authentication;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.Inssider.Services
{
	public static class LeanalyticsStrings
	{
		public const string LICENSE_TYPE = "license-type";
		public const string TRIAL_DAYS_REMAINING = "license-trial-days-remaining";
		public const string ENTITLEMENT_EXPIRATION = "license-entitlement-expiration";
		public const string ERROR_RESPONSE = "license-error-response";
		public const string LICENSE_FEEDBACK = "license-window-feedback";
	}

	public abstract class InssiderLicenseService
	{
		#region Fields and Properties

        [Import]
        protected BaseInssiderRegistrationInfoProvider _appRegistrationInfoProvider;
        [Import]
        private IEventAggregator _eventAggregator;
        [Import]
        private ILeanalyticsLogger _leanalyticsLogger;
        [Import]
        protected BaseRegistrationHandler _licenseRegistrationHandler;

		private ApplicationRegistrationInfo _registrationInfo;
        private bool _offlineLicenseWarningDisplayed;
	    private bool _isSecondaryAuthViewShowing;
        private bool _hasStartedDelayedTelemetryLeanalytics;
		private License _license;

		// Any user who has activated a "Professional" or "Professional 4" license (any speed) gets this kind of access level
		public bool HasPremiumLicense 
		{
			get { 
                // A null License gives false. Otherwise the result is true only for Professional,
                // Professional_Four or Professional_Upgrade, so any other type gives false.
                return License!=null 
                    && 
                    (
                        License.Type == LicenseType.Professional 
                        || 
                        License.Type == LicenseType.Professional_Four
                        || 
                        License.Type == LicenseType.Professional_Upgrade
                    );
            } 
		}

		// Any user who has activated a "Professional" or "Professional 4" license (any speed) gets access to WiFi Client
		public bool HasWiFiClientLicense 
		{ 
			get { 
                // Tests the same three license types as HasPremiumLicense, so the two properties
                // always agree; if the access levels should differ, change both checks together.
                return License!=null 
                    && 
                        (
                            License.Type==LicenseType.Professional
						    || 
                            License.Type == LicenseType.Professional_Four
                            || 
                            License.Type == LicenseType.Professional_Upgrade
                        );
            } 
        }
        
		/// <summary>
		/// Plain backing-field property with no change notification, so nothing is told when it is
		/// replaced; both access checks read it again on every call.
		/// </summary>
		public License License 
		{
			get { return _license; }
			set { _license = value; }
		}

		#endregion

        protected abstract void HandleInvalidLicense(License license);
	}
}
