using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule.Helpers
{
    /// <summary>
    /// User-facing texts for license states and server results, kept in one place so every prompt
    /// shows the same wording.
    /// </summary>
    public static class LicenseMessageProvider
    {
        public static string GetLicenseNotEntitledText()
        {
            return "Your license does not entitle this functionality.";
        }

        /// <summary>
        /// The prefix is joined directly to the count with no separator, so any spacing must be
        /// part of the prefix; with prefix "Trial: " and 5 the text is "Trial: 5
        /// day(s)...remaining".
        /// </summary>
        public static string GetTrialLicenseText(string prefix, int trialDaysRemaining)
        {
            var message = $"{prefix}{trialDaysRemaining} day(s)...remaining";
            return message;
        }

        public static string GetNoLicenseMessage(string prefix)
        {
            var message = $"No valid license found";
            return message;
        }

        public static string GetLicenseExpiredMessage(string appName)
        {
            var message = $"{appName}: Lifetime key has expired";
            return message;
        }

        public static string GetExpiredEnterpriseMessage()
        {
            var message = $"Expired Enterprise License";
            return message;
        }

        /// <summary>
        /// Success maps to null so callers can treat a null text as nothing to show; a value with
        /// no case here falls through to the general failure text below.
        /// </summary>
        public static string GetLicenseResponseText(LicenseResponseEnum response)
        {
            switch (response)
            {
                case LicenseResponseEnum.Success:
                    return null;
                case LicenseResponseEnum.KeyMissingScopes:
                    return "License does not support this computer's modules.";
                case LicenseResponseEnum.FingerprintInUse:
                    return "License is already assigned to this computer.";
                case LicenseResponseEnum.LicenseTaken:
                    return "License is already assigned to another computer.";
                case LicenseResponseEnum.ActivationsLimitHit:
                    return "Number of seats already used.";
                case LicenseResponseEnum.OnlineActivationTimeExpired:
                    return "License activation has expired.";
                case LicenseResponseEnum.KeyInvalid:
                    return "License does not support this version of Wi-Spy Recon.";
                case LicenseResponseEnum.KeyDisabled:
                    return "Wi-Spy Recon license has been disabled.";
                case LicenseResponseEnum.KeyNotActivated:
                    return "License is not activated.";
                case LicenseResponseEnum.FingerprintNotInUse:
                    return "License is not assigned to this computer, anymore.";
                case LicenseResponseEnum.CantConnectToServer:
                    return "Please check your internet connection.";
                case LicenseResponseEnum.ProductKeyNotFound:
                    return "License not found.";
                case LicenseResponseEnum.ProblemParsingLicense:
                    return "Problem parsing license.";
                case LicenseResponseEnum.PossibleProxyFormatProblem:
                    return "Proxy format problem. Please uppercase 'https' if inputting manually.";
            }
            // Any result without its own case, including values added to the enum later, shows
            // this text.
            return "License validity unable to be verified.\nProcess aborted.";
        }
    }
}
