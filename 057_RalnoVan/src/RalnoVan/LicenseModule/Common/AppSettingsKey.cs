namespace RalnoVan.LicenseModule.Common
{
    /// <summary>
    /// Settings the licence grace period is read from; each is stored under its name.
    /// </summary>
    public enum AppSettingsKey : uint
    {
        GenuineValueActivationGracePeriodValueId,
        GenuineValueActivationGracePeriodLengthInDaysId
    }
}
