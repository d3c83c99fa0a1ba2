namespace RalnoVan.WiFiFrontend.Enums
{
    public enum WiFiAppStateType
    {
        /// <summary>
        /// Listed first, so it is zero and the default value.
        /// </summary>
        Normal,
        NoAdapters,
        NoData,
        AllDataFiltered,
        AwaitingRegistration,
    }
}
