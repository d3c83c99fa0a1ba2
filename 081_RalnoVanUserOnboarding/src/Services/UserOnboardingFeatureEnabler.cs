using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Office.ABTesting;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Models;
using RalnoVan.UnilyticsLogger.Interfaces;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.UserOnboarding.Events;

namespace RalnoVan.UserOnboarding.Services
{
    /// <summary>
    /// Exported under the interface, so the menu loader's import resolves to this class through
    /// MEF.
    /// </summary>
    [Export(typeof(IUserOnboardingFeatureEnabler))]
    public class UserOnboardingFeatureEnabler : IUserOnboardingFeatureEnabler
    {
        #region Constant Declarations

        /// <summary>
        /// Number of days used as a display delay; changing it shifts when the tour becomes
        /// eligible.
        /// </summary>
        internal const int DisplayDelayDays  = 15;
        internal const int InitialPhaseIndex = 1;
        /// <summary>
        /// Used as an exclusive upper bound for a random bucket, so draws fall in 0 to 100
        /// inclusive, 101 values.
        /// </summary>
        internal const int RandomBucketLimit = 101;

        #endregion

        #region Private Read-only Properties

        private readonly IRegistryIO _registryIO;
        private readonly IUnilyticsLogger _analytics;
        private readonly ICultureInfoProvider _cultureInfoProvider;
        private readonly IAppSettingsAccessor _appSettingsAccessor;
        /// <summary>
        /// Two-letter culture name compared against the current language from the culture provider.
        /// </summary>
        private readonly string _englishCultureName = "en";
        private readonly IMGRandomNumberGenerator _IMGRandomNumberGenerator;
        private readonly IEventAggregator _itsEventAggregator;

        #endregion

        #region Private Properties

        private RalnoVan.LicenseModule.Models.License.LicenseTypeEnum _currentUserLicenseType;
        private bool _featureFlagSetInSettings;

        #endregion

        /// <summary>
        /// The tour is offered where the current language is English, the culture the enabler compares against. The
        /// A/B split its random bucket and registry keys belong to gives no share in any file, so no user is drawn out.
        /// </summary>
        [ImportingConstructor]
        public UserOnboardingFeatureEnabler(ICultureInfoProvider cultureInfoProvider)
        {
            _cultureInfoProvider = cultureInfoProvider;
            ItsFeatureEnabledFlag = _cultureInfoProvider.ItsCurrentLanguage == _englishCultureName;
        }

        /// <summary>
        /// Only this class can change the flag; callers read it to decide whether the tour is
        /// offered.
        /// </summary>
        public bool ItsFeatureEnabledFlag { get; private set; }
    }
}
