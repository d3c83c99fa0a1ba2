namespace RalnoVan.LicenseModule
{
    /// <summary>
    /// Feature names and texts of the license module whose values are hidden; each member hands
    /// back an opaque key of its own (its name), so that nothing is decoded or guessed.
    /// </summary>
    internal static class Strings
    {
        internal static string ErrorLoadingLicenseFile { get { return "ErrorLoadingLicenseFile"; } }
        internal static string LicenseDataValidator_KeyUsedWhileOffline { get { return "LicenseDataValidator_KeyUsedWhileOffline"; } }
        internal static string LicenseInfoFeatures_ActivationDateToken { get { return "LicenseInfoFeatures_ActivationDateToken"; } }
        internal static string LicenseInfoFeatures_MemberType { get { return "LicenseInfoFeatures_MemberType"; } }
        internal static string LicenseInfoFeatures_ProductKey { get { return "LicenseInfoFeatures_ProductKey"; } }
        internal static string LicenseInfoFeatures_ServerId { get { return "LicenseInfoFeatures_ServerId"; } }
        internal static string LicenseInfoFeatures_SoftwareSubscriptionEndDateToken { get { return "LicenseInfoFeatures_SoftwareSubscriptionEndDateToken"; } }
        internal static string LicenseModule_DefaultProductKey { get { return "LicenseModule_DefaultProductKey"; } }
        internal static string LicenseModule_Email { get { return "LicenseModule_Email"; } }
        internal static string LicenseModule_ExpiryDate_Feature { get { return "LicenseModule_ExpiryDate_Feature"; } }
        internal static string LicenseModule_GraceStart_Feature { get { return "LicenseModule_GraceStart_Feature"; } }
        internal static string LicenseModule_LicensingMethod { get { return "LicenseModule_LicensingMethod"; } }
        internal static string LicenseModule_MemberTypeServerDefaultId { get { return "LicenseModule_MemberTypeServerDefaultId"; } }
        internal static string LicenseModule_MemberTypeServerId { get { return "LicenseModule_MemberTypeServerId"; } }
        internal static string LicenseModule_TestCheck_Feature { get { return "LicenseModule_TestCheck_Feature"; } }
        internal static string TrialCountPlugin_DocumentStore { get { return "TrialCountPlugin_DocumentStore"; } }
    }
}
