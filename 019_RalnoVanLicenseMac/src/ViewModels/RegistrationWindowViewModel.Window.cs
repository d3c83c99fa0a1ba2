using System.Collections.Generic;
using System.Threading.Tasks;
using RalnoVan.LicenseModule.Models;
using LicenseModel = RalnoVan.LicenseModule.Models.License;

namespace RalnoVan.License.Mac.ViewModels
{
    /// <summary>
    /// The members the registration window controller calls: the typed fields, the last error, the
    /// registration itself and closing the window.
    /// </summary>
    public partial class RegistrationWindowViewModel {
        internal const string ItsRequiredFieldMessage = "{0} is required.";

        private LicenseResponseEnum? ItsLastRegistrationResult;

        /// <summary>
        /// Keyed by the registration info's field names (ItsProductKey, ItsUserEmailAddress,
        /// ItsUserName): null where the field is filled, otherwise the message saying what is missing.
        /// </summary>
        internal Dictionary<string, string> RegistrationInfoPropertySet { get; } = new Dictionary<string, string> {
            { "ItsProductKey", string.Format(ItsRequiredFieldMessage, "Registration code") },
            { "ItsUserEmailAddress", string.Format(ItsRequiredFieldMessage, "Email") },
            { "ItsUserName", string.Format(ItsRequiredFieldMessage, "Name") }
        };

        internal string LastRegistrationErrorMessage { get; set; }

        internal string PrivacyPolicyUrl {
            get { return ItsApplicationRegistrationInfo?.ItsPersonalPrivacyPolicyUri?.ToString(); }
        }

        /// <summary>
        /// Takes the window's current field values into the registration info and marks each
        /// empty one in the property set.
        /// </summary>
        internal void UpdateRegistrationInfoPropertySet(string email, string productKey, string userName) {
            if (ItsUserRegistrationInfo == null) {
                ItsUserRegistrationInfo = new UserRegistrationInfo();
            }
            ItsUserRegistrationInfo.ItsUserEmailAddress = email;
            ItsUserRegistrationInfo.ItsProductKey = productKey;
            ItsUserRegistrationInfo.ItsUserName = userName;
            RegistrationInfoPropertySet["ItsProductKey"] = string.IsNullOrWhiteSpace(productKey) ? string.Format(ItsRequiredFieldMessage, "Registration code") : null;
            RegistrationInfoPropertySet["ItsUserEmailAddress"] = string.IsNullOrWhiteSpace(email) ? string.Format(ItsRequiredFieldMessage, "Email") : null;
            RegistrationInfoPropertySet["ItsUserName"] = string.IsNullOrWhiteSpace(userName) ? string.Format(ItsRequiredFieldMessage, "Name") : null;
        }

        /// <summary>
        /// Registers the typed fields with the licence service; a refusal leaves its message as the
        /// last error.
        /// </summary>
        internal async Task<LicenseResponseEnum> RegisterLicense() {
            var result = await ItsRegisterLicense();
            ItsLastRegistrationResult = result;
            LastRegistrationErrorMessage = result == LicenseResponseEnum.Success ? string.Empty : p_ItsMessageToDisplay;
            return result;
        }

        /// <summary>
        /// Closing the window without a successful registration cancels it.
        /// </summary>
        internal void OnClose() {
            if (ItsLastRegistrationResult != LicenseResponseEnum.Success) {
                p_CancelRegistration();
            }
        }

        /// <summary>
        /// Only an activated licence can be deactivated or overwritten by a new key.
        /// </summary>
        internal bool IsDeactivateAllowed() {
            return ItsCachedLicenseResponse?.ItsLicense?.ItsLicenseType == LicenseModel.LicenseTypeEnum.Active;
        }

        internal bool IsOverwriteEnabled() {
            return IsDeactivateAllowed();
        }
    }
}
