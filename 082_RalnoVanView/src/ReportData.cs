namespace RalnoVan.View
{
    /// <summary>
    /// Plain holder for report contents. Every field starts null, or at the default for ReportType,
    /// and setters neither check nor transform values.
    /// </summary>
    public class ReportData
    {
        #region Members
        private string itsDefaultDescription;
        private string itsName;
        private ReportType itsReportType;
        /// <summary>
        /// Jagged, so rows may differ in length. The setter stores the array reference, so later
        /// edits to that array show in the report.
        /// </summary>
        private string[][] itsTableContents;
        private string itsUserDescription;
        /// <summary>
        /// Kept as text, so no date format or time zone is enforced here.
        /// </summary>
        private string itsTimestamp;
        #endregion

        #region Constructors
        public ReportData()
        { }
        #endregion

        #region Properties
        /// <summary>
        /// An explanation of what the report is showing in case it's not obvious.
        /// </summary>
        public string ItsDefaultDescription
        {
            get { return this.itsDefaultDescription; }
            set { this.itsDefaultDescription = value; }
        }

        /// <summary>
        /// The name of the report.
        /// </summary>
        public string ItsName
        {
            get { return this.itsName; }
            set { this.itsName = value; }
        }

        /// <summary>
        /// The type of report being generated.
        /// </summary>
        public ReportType ItsReportType
        {
            get { return this.itsReportType; }
            set { this.itsReportType = value; }
        }

        /// <summary>
        /// Table data to display in the report.
        /// </summary>
        public string[][] ItsTableContents
        {
            get { return this.itsTableContents; }
            set { this.itsTableContents = value; }
        }

        /// <summary>
        /// A user description of the report (essentially a title).
        /// </summary>
        public string ItsUserDescription
        {
            get { return this.itsUserDescription; }
            set { this.itsUserDescription = value; }
        }

        /// <summary>
        /// The timestamp of the report.
        /// </summary>
        public string ItsTimestamp
        {
            get { return this.itsTimestamp; }
            set { this.itsTimestamp = value; }
        }
        #endregion
    }
}
