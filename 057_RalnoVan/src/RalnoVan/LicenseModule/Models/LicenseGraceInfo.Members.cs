namespace RalnoVan.LicenseModule.Models
{
    /// <summary>
    /// The check and grace day counts under the names the activator uses.
    /// </summary>
    public partial class LicenseGraceInfo
    {
        public uint DaysBetweenChecks { get { return ItsGenuineCheckDays; } }

        public uint GracePeriodDays { get { return ItsGenuineGraceDays; } }

        /// <summary>
        /// When set, a not-genuine answer is checked once more before it is accepted.
        /// </summary>
        public bool RecheckOnFailure { get; set; }
    }
}
