namespace RalnoVan.LicenseModule.Properties
{
    /// <summary>
    /// The licence module's resource strings (its generated resource class and .resx are not in the
    /// first commit): a short plain wording for each key its callers read (registry value names and a
    /// log text).
    /// </summary>
    internal static class Resources
    {
        internal static string LicenseKeyName => "LicenseKey";

        internal static string StoredLicenseName => "StoredLicense";

        internal static string SurveyLicenseName => "SurveyLicense";

        internal static string UpgradeKeyName => "UpgradeKey";

        internal static string UpgradeKeyRegisteredName => "UpgradeKeyRegistered";

        internal static string SurveyNotBlocked => "The licence survey could not be read.";
    }
}
