namespace RalnoVan.LicenseModule.Models
{
    /// <summary>
    /// Outcome codes for license operations. Values are explicit and non-contiguous, so keep them
    /// unchanged if they are stored or compared.
    /// </summary>
    public enum LicenseResponseEnum
    {
        Success = 0,

        ProductKeyNotFound = 1,

        ProblemParsingLicense = 2,

        PossibleProxyFormatProblem = 3,

        NoLicenseOrTrial = 4,

        InvalidApiKey = 100,

        MethodNotFound = 101,

        LimitedActivationsLeft = 110,

        NoActivationsLeft = 111,

        MismatchFeatureDefinitionAndValues = 116,

        RequiredFeatureMissing = 117,

        AccountIsDormant = 118,

        InvalidAllowedActivationsValue = 120,

        InternetError = 128,

        ServiceCurrentlyUnavailable = 142,

        GenuineCheckOutOfGrace =144,

        FileMissingOrCorrupt = 1024,

        ProductKeyRevoked = 2048,

        DateTimeTamperAlert = 4096,

        InvalidLicenseSpec = 5000,

        UpgradeFailed = 8192,

        UpgradeFailedBaseKeyMissing = 8193,

        CustomValidatorFailure = 9000,

        /// <summary>
        /// Catch-all value for outcomes that no other member covers.
        /// </summary>
        Unknown = 999666999,

        // Names the services use for the outcomes above
        Ok = Success,
        Genuine = Success,
        GENUINE_ONLINE = Success,
        NoInternetError = InternetError,
        NoInternetConnection = InternetError,
        InternetNotAvailableError = InternetError,
        KeyRevoked = ProductKeyRevoked,
        ClockSkew = DateTimeTamperAlert,
        NoMoreLicensesAllowedError = NoActivationsLeft,

        // Outcomes named by the activator, the interaction service and the message texts
        InvalidProductKeyError = 10000,
        InvalidProductKey = InvalidProductKeyError,
        DefaultError,
        NotGenuineError,
        InvalidLicenseFileJson,
        UserRegistrationInfoFeatureValueIsNull,
        ProductDetailsException,
        CorporateKeyFeaturesNotFound,
        GenuineFeaturesChanged,
        NoActivation,
        InvalidLicense,
        CommunicationsError,
        ErrorModifyingDictionary,
        KeyMissingScopes,
        FingerprintInUse,
        LicenseTaken,
        ActivationsLimitHit,
        OnlineActivationTimeExpired,
        KeyInvalid,
        KeyDisabled,
        KeyNotActivated,
        FingerprintNotInUse,
        CantConnectToServer,

        // Names the Windows registration handler and the reactivation use: OK is Success, NotFound the
        // product key not found, NotActivated no activation; Grace (a licence in its grace period) and
        // the two hardware answers of a reactivation are values of their own.
        OK = Success,
        NotFound = ProductKeyNotFound,
        NotActivated = NoActivation,
        Grace = CantConnectToServer + 1,
        LicenseResponse_HardwareChanged,
        LicenseResponse_HardwareId
    }
}
