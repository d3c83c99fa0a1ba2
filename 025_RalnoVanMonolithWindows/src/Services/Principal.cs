/*
 * Describes the signed-in account: private setters keep duration, email, trial state, entitlement
 * days, renew link, license and user, and the computed members derive subscription status, an end
 * date and the active plan from them on every read.
 */
using System;
using RalnoVan.Provisioning.Models;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;

namespace RalnoVan.Monolith.Windows.Services {
    public class Principal : IPrincipal {
        private const string BUY_URL = "https://store.example/buy";
        /// <summary>
        /// Null means no plan: ActivePlan then returns null; otherwise it builds a new
        /// SubscriptionPlan with this as its Term on each read.
        /// </summary>
        private string _duration;
        private string _email;
        private bool _inTrialFlag;
        /// <summary>
        /// Fractional days are kept: while in the trial, EndDateTime adds them to DateTime.Now, so
        /// 2.5 gives a moment 60 hours after the read.
        /// </summary>
        private double _trialDaysRemaining;
        private PrincipalType _principalType;
        private int _entitlementEndsDays;
        private bool _shouldWarnOfEntitlementEndingFlag;
        private string _renewUrl;
        private RalnoVan.LicenseModule.Models.License _license;
        private User _user;

        public string ItsDuration { get { return _duration; } private set { _duration = value; } }
        public string ItsEmail { get { return _email; } private set { _email = value; } }
        public bool ItsInTrialFlag { get { return _inTrialFlag; } private set { _inTrialFlag = value; } }
        public double ItsTrialDaysRemaining { get { return _trialDaysRemaining; } private set { _trialDaysRemaining = value; } }
        public PrincipalType ItsPrincipalType { get { return _principalType; } private set { _principalType = value; } }
        /// <summary>
        /// Used by EndDateTime once the trial flag is off; 30 gives a date 30 days after the read,
        /// so the result moves with the clock rather than staying fixed.
        /// </summary>
        public int ItsEntitlementEndsDays { get { return _entitlementEndsDays; } private set { _entitlementEndsDays = value; } }
        public bool ItsShouldWarnOfEntitlementEndingFlag { get { return _shouldWarnOfEntitlementEndingFlag; } private set { _shouldWarnOfEntitlementEndingFlag = value; } }
        public string ItsRenewUrl { get { return _renewUrl; } private set { _renewUrl = value; } }
        public RalnoVan.LicenseModule.Models.License ItsLicense { get { return _license; } private set { _license = value; } }
        public User ItsUser { get { return _user; } private set { _user = value; } }

        /// <summary>
        /// An account in its trial is not subscribed.
        /// </summary>
        public bool IsSubscribed => !ItsInTrialFlag;

        /// <summary>
        /// The end of the trial while in it, else the end of the entitlement.
        /// </summary>
        public DateTime EndDateTime => ItsInTrialFlag ? DateTime.Now.AddDays(ItsTrialDaysRemaining) : DateTime.Now.AddDays(ItsEntitlementEndsDays);

        /// <summary>
        /// The plan the account's duration names; none while it has no duration.
        /// </summary>
        public SubscriptionPlan ActivePlan => ItsDuration == null ? null : new SubscriptionPlan { Term = ItsDuration };
    }
}
