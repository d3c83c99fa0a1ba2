namespace RalnoVan.Model.Table
{
    /// <summary>
    /// The spectrum analyzer metadata table of a recording.
    /// </summary>
    public static class SpectrumMetaDataTable
    {
        public const string TABLE_NAME = "SpectrumAnalyzerMetaData";
        public const string COLUMN_MARKING_TYPE_ID = "MarkingTypeID";

        /// <summary>
        /// Adds the marking type column; fails when the column is already there.
        /// </summary>
        public static string AddMarkingTypeColumnSQLCommand()
        {
            return "ALTER TABLE " + TABLE_NAME + " ADD COLUMN " + COLUMN_MARKING_TYPE_ID + " INTEGER NOT NULL DEFAULT 0;";
        }
    }
}
