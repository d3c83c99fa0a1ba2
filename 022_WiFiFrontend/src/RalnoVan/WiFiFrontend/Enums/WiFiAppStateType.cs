/*
 * Lists application states; the later members are aliases with the same numeric values, so each
 * alias compares equal to its original.
 */
namespace RalnoVan.WiFiFrontend.Enums
{
    public enum WiFiAppStateType
    {
        /// <summary>
        /// Normal is 0, the default value.
        /// </summary>
        Normal,
        NoAdapters,
        NoData,
        AllDataFiltered,
        AwaitingRegistration,
        AdapterSearchError,
        SubscriptionWiFiAdapterWaiting,
        Record,
        Synching,

        // Names the Mac and Office callers use for the states above.
        Initial = Normal,
        NoAdaptersMessage = NoAdapters,
        DataWaitingMessage = NoData,
        DataFilteredOut = AllDataFiltered,
        RegistrationWaitingMessage = AwaitingRegistration,
        /// <summary>
        /// With three names on one value, ToString may return any of them.
        /// </summary>
        LicenseRegistration = AwaitingRegistration,
    }
}
