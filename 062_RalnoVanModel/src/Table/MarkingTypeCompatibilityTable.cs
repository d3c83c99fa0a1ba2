namespace RalnoVan.Model.Table
{
    /// <summary>
    /// The table that tells which marking types a recording can hold.
    /// </summary>
    public static class MarkingTypeCompatibilityTable
    {
        public const string TABLE_NAME = "MarkingTypeCompatibility";
        public const string COLUMN_MARKING_TYPE_ID = "MarkingTypeID";
        public const string COLUMN_NAME = "Name";

        public static string MarkingTypeCompatibilityTableSQLCommand()
        {
            return "CREATE TABLE IF NOT EXISTS " + TABLE_NAME + " (" +
                   COLUMN_MARKING_TYPE_ID + " INTEGER PRIMARY KEY, " +
                   COLUMN_NAME + " TEXT);";
        }
    }
}
