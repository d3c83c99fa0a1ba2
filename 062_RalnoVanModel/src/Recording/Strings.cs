namespace RalnoVan.Model.Recording
{
    /// <summary>
    /// The recording database's messages, each a short plain wording of its key.
    /// </summary>
    internal static class Strings
    {
        internal static string FileDialogTitle => "Open recording";
        internal static string ErrorOpenLiveDb => "This recording is already open.";
        internal static string ErrorFileDoesntExist => "The file does not exist.";
        internal static string ErrorInvalidDatabaseDoesNotExist => "The file is not a valid recording.";
        internal static string ErrorInvalidDatabaseIncorrectTables => "The recording does not have the expected tables.";
        internal static string ErrorUnknownVersionNumber => "The recording has an unknown version number.";
        internal static string PerformUpdate => " Please update the program.";
        internal static string ErrorOpeningDb => "The recording could not be opened.";
    }
}
