namespace RalnoVan.WifiDataStore
{
    /// <summary>
    /// Messages that <see cref="WifiSqlStore"/> shows the user when a data store cannot be opened.
    /// </summary>
    internal static class WifiString
    {
        internal const string Error_DataStore_Title = "Wi-Fi Data Store";
        internal const string Error_DataStore_Already_Open = "This data store is already open.";
        internal const string Error_DataStore_File_In_Use = "The data store file is in use by another program.";
        internal const string Error_DataStore_Invalid_Format = "The file is not a Wi-Fi data store.";
        internal const string Error_DataStore_Corruption = "The data store is damaged.";
        internal const string Error_DataStore_Unsupported_Version = "This data store version is not supported.";
        internal const string Error_DataStore_Failed_Verification = "The data store could not be verified.";
        internal const string Error_DataStore_Delete_Suggestion = "Delete the file and start a new recording.";
        internal const string Error_DataStore_Invalid_Path = "The data store path has no folder.";
        internal const string Message_Separator = " ";
    }
}
