/*
 * Holds the state behind the registration window and runs license loading, registration,
 * cancellation and deactivation through the injected license service. InitializeApplicationInfo
 * must run first, because p_LoadLicenseInfo reads the application info and expiry flag it stores.
 * Loading then fills in the user info, the display message, the buy-now text and URI, and caches
 * the license response that the button checks read. Registration sends the current user info to
 * the service and turns the outcome into a message, and results are broadcast through the event
 * aggregator.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using LicenseModel = RalnoVan.LicenseModule.Models.License;
using INetworkConnectionService = RalnoVan.Infrastructure.Interfaces.INetworkConnectionService;

namespace RalnoVan.License.Mac.ViewModels
{
    [Export]
    public partial class RegistrationWindowViewModel {
        private  readonly IEventAggregator ItsEventAggregator;
        private readonly ILicenseService ItsLicenseService;

        /// <summary>
        /// MEF fills this after the importing constructor returns, so the constructor cannot use
        /// it.
        /// </summary>
        [Import]
        internal INetworkConnectionService ItsNetworkConnectionService;


        private string ItsBuyNowUri;

        internal string ItsBuyNowText;
        internal string p_ItsBuyNowText {
            get { return ItsBuyNowText ?? string.Empty; }
            set { ItsBuyNowText = value; }
        }

        internal string p_ItsBuyNowUri {
            get { return ItsBuyNowUri; }
        }

        private UserRegistrationInfo ItsUserRegistrationInfo;

        /// <summary>
        /// These getters read ItsUserRegistrationInfo, which only p_LoadLicenseInfo sets, and turn
        /// a null field into an empty string.
        /// </summary>
        internal string p_ItsUserName {
            get {
                string userName = ItsUserRegistrationInfo.ItsUserName;
                return userName ?? string.Empty;
            }
        }

        internal string p_ItsUserEmail {
            get {
                string userEmailAddress = ItsUserRegistrationInfo.ItsUserEmailAddress;
                return userEmailAddress ?? string.Empty;
            }
        }

        internal string p_ItsUserCompany {
            get {
                string userCompanyName = ItsUserRegistrationInfo.ItsUserCompanyName;
                return userCompanyName ?? string.Empty;
            }
        }

        internal string p_ItsCachedKey {
            get {
                string cachedProductKey = ItsUserRegistrationInfo.ItsCachedProductKey;
                return cachedProductKey ?? string.Empty;
            }
        }

        internal UserRegistrationInfo p_ItsUserRegistrationInfo
        {
            get { return ItsUserRegistrationInfo; }
        }

        internal ApplicationRegistrationInfo ItsApplicationRegistrationInfo;

        private bool ItsLicenseExpiredFlag;

        /// <summary>
        /// Set only when p_LoadLicenseInfo finishes without an exception; d_BuyNowIsValid and
        /// PromotionButtonShouldLock read it and assume that has happened.
        /// </summary>
        internal LicenseResponse ItsCachedLicenseResponse;

        private string ItsMessageToDisplay;
        internal string p_ItsMessageToDisplay {
            get { return ItsMessageToDisplay ?? string.Empty; }
            set { ItsMessageToDisplay = value; }
        }

        private const string ItsDefaultPromotionButtonText = "Buy Now";
        private const string ItsDefaultNewLicensePurchaseText = "New Features";
        internal const string ItsInternetConnectivityErrorMessage = "License service currently unavailable.  Please check your internet connection and try again.";

        [ImportingConstructor]
        public RegistrationWindowViewModel(IEventAggregator eventAggregator, ILicenseService licenseService) {
            ItsEventAggregator = eventAggregator;
            ItsLicenseService = licenseService;
        }

        internal string GetMacHostId() {
            return "";
        }

        /// <summary>
        /// LicenseUpdatedEvent goes out only when the current license is unlicensed;
        /// CancelRegistrationEvent always follows, with the same license.
        /// </summary>
        internal void p_CancelRegistration() {
            var activeLicense = ItsLicenseService.ItsCurrentLicenseResponse.ItsLicense;
            if (activeLicense.ItsLicenseType == LicenseModel.LicenseTypeEnum.Unlicensed) {
                ItsEventAggregator.GetEvent<LicenseUpdatedEvent>().Publish(activeLicense);
            }
            ItsEventAggregator.GetEvent<CancelRegistrationEvent>().Publish(activeLicense);
        }

        internal void p_LoadLicenseInfo() {
            p_ItsBuyNowText = ItsDefaultPromotionButtonText;
            // Reset before the try so the user getters still have an object if the service call
            // throws.
            ItsUserRegistrationInfo = new UserRegistrationInfo();
            try {
                var licenseResult = ItsLicenseService.GetLicense();
                var license = licenseResult.ItsLicense;
                var registrationInfo = license.ItsUserRegistrationInfo;
                if (registrationInfo != null)
                {
                    ItsUserRegistrationInfo = registrationInfo;
                    // Info taken from the stored license is marked as not editable; the fresh
                    // empty object keeps its default.
                    ItsUserRegistrationInfo.ItsUserInfoCanChangeFlag = false;
                }
                RegistrationInfoCopier.Copy(ItsUserRegistrationInfo);

                // InitializeApplicationInfo must have run first; otherwise the null application
                // info throws here and the catch below ends the load.
                var licenseExpiredMessage = LicenseMessageProvider.GetLicenseExpiredMessage(ItsApplicationRegistrationInfo.ItsApplicationName);
                // The expired text is passed on only when the caller reported that the license has
                // expired.
                var additionalExpiredText = ItsLicenseExpiredFlag ? licenseExpiredMessage : null;

                switch (license.ItsLicenseType) {
                    case LicenseModel.LicenseTypeEnum.Trial:
                        p_ItsMessageToDisplay = LicenseMessageProvider.GetTrialLicenseText(additionalExpiredText, license.ItsTrialDaysRemaining);
                        ItsBuyNowUri = ItsApplicationRegistrationInfo.ItsBuyNowUri.ToString();
                        break;
                    case LicenseModel.LicenseTypeEnum.Unlicensed:
                        // With no trial in use, the message set by InitializeApplicationInfo is
                        // kept, whether it is empty or the connectivity error.
                        if (ItsApplicationRegistrationInfo.ItsTrialInUseFlag) {
                            p_ItsMessageToDisplay = LicenseMessageProvider.GetNoLicenseMessage(additionalExpiredText);
                        }
                        ItsBuyNowUri = ItsApplicationRegistrationInfo.ItsBuyNowUri.ToString();
                        break;
                    case LicenseModel.LicenseTypeEnum.Active:
                        // A licensed user sees the service's post-licensed text, or "New Features"
                        // when that text is null or whitespace, along with the post-licensed URI.
                        var promotionTextFromService = ItsApplicationRegistrationInfo.ItsPostLicensedBuyText;
                        p_ItsBuyNowText = string.IsNullOrWhiteSpace(promotionTextFromService)
                            ? ItsDefaultNewLicensePurchaseText
                            : promotionTextFromService;
                        ItsBuyNowUri = ItsApplicationRegistrationInfo.ItsPostLicensedBuyUri.ToString();
                        break;
                    default:
                        // Any other type shows the expired text when the flag is set and otherwise
                        // clears the message.
                        p_ItsMessageToDisplay = ItsLicenseExpiredFlag ? additionalExpiredText : string.Empty;
                        ItsBuyNowUri = ItsApplicationRegistrationInfo.ItsBuyNowUri.ToString();
                        break;
                }
                // Cached last, so a load that throws part way through leaves the previous response
                // in place.
                ItsCachedLicenseResponse = licenseResult;

            }
            catch (Exception ex) {
                // Failures are only written to standard error, and the caller gets no signal.
                Console.Error.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Call before p_LoadLicenseInfo. The message starts as the connectivity error when no
        /// internet is found and as empty otherwise; loading may then replace it.
        /// </summary>
        internal void InitializeApplicationInfo(ApplicationRegistrationInfo macAppRegistrationInfo, bool licenseHasExpired) {
            ItsApplicationRegistrationInfo = macAppRegistrationInfo;
            ItsLicenseExpiredFlag = licenseHasExpired;
            p_ItsMessageToDisplay = ItsNetworkConnectionService.IsInternetConnectionAvailable()
                ? String.Empty
                : ItsInternetConnectivityErrorMessage;
        }

        internal bool d_BuyNowIsValid() {
            return !ItsCachedLicenseResponse.BuyNowIsValid();
        }

        /// <summary>
        /// True for every license type except Active, for example Trial or Unlicensed.
        /// </summary>
        internal bool PromotionButtonShouldLock() {
            return ItsCachedLicenseResponse.ItsLicense.ItsLicenseType != LicenseModel.LicenseTypeEnum.Active;
        }

        internal void p_DeactivateHard() {
            ItsLicenseService.DeactivateHard();
        }

        internal string p_TrimFieldsAndValidateKey(string key) {
            // Whatever the validator returns is stored as the product key that RegisterUser sends,
            // and is also returned to the caller.
            var validatedKey = LicenseKeyValidator.Validate(key);
            ItsUserRegistrationInfo.ItsProductKey = validatedKey;
            return validatedKey;
        }

        private Task<LicenseResponse> RegisterUser() {
            return ItsLicenseService.Register(ItsUserRegistrationInfo);
        }

        internal async Task<LicenseResponseEnum> ItsRegisterLicense() {
            #region ItsRegistrationResult
            // StartNew returns a task that wraps the task from RegisterUser, so the await only
            // waits for that inner task to be handed back; .Result then blocks until registration
            // finishes.
            var ItsRegistrationResult = (await Task.Factory.StartNew<Task<LicenseResponse>>(RegisterUser)).Result.ItsResponse;
            #endregion

            if (ItsRegistrationResult != LicenseResponseEnum.Success) {
                // A failure while offline is reported as NoInternetConnection, whatever code the
                // service gave.
                if (!ItsNetworkConnectionService.IsInternetConnectionAvailable()) {
                    ItsRegistrationResult = LicenseResponseEnum.NoInternetConnection;
                }
                // Adding an empty string turns the enum into its name, so the event carries text
                // such as "NoInternetConnection".
                ItsEventAggregator.GetEvent<InvalidRegistrationEvent>().Publish(ItsRegistrationResult + "");
            }

            // This also runs on success, so the message always reflects the final result.
            p_ItsMessageToDisplay = LicenseMessageProvider.GetLicenseResponseText(ItsRegistrationResult);

            return ItsRegistrationResult;
        }
    }
}
