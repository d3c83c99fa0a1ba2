namespace RalnoVan.Model.Table
{
    /// <summary>
    /// Names of the one-row preferences table that holds a spectrum recording's database version.
    /// </summary>
    public static class PreferencesTable
    {
        public const string TABLE_NAME = "Preferences";
        public const string COLUMN_ROW_ID = "RowId";
        public const string COLUMN_VERSION = "Version";
        public const string VAL_FIRST_ROW = "1";
    }
}
