namespace RalnoVan.Controller
{
  /// <summary>
  /// Status-bar texts that DataStoreStateController shows while a recording is opened, saved or
  /// cleared. This code base holds only the keys; each text is a short plain wording of its key.
  /// FILE_OPENED and MWF_SAVED_TO_FILE take the file text as {0}.
  /// </summary>
  public static class Localization
  {
    public const string LOADING_NEW_FILE = "Loading file...";
    public const string SAVING_FILE = "Saving file...";
    public const string CHECKING_EXPORT_ENTIRE_DB = "Checking export of entire database...";
    public const string CLEARING_STORED_DATA = "Clearing stored data...";
    public const string FILE_OPENED = "File opened: {0}";
    public const string MWF_SAVED_TO_FILE = "Saved to file: {0}";
    public const string DATA_CLEARED = "Data cleared";
  }
}
