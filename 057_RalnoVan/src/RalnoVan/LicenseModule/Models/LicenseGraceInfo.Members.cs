using System;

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

        /// <summary>
        /// The start of the grace window, kept in the settings as the check start date.
        /// </summary>
        public DateTime GracePeriodStartDate { get { return ItsGraceCheckStartDate; } set { ItsGraceCheckStartDate = value; } }

        public uint GracePeriodLengthInDays { get { return ItsGenuineGraceDays; } }

        /// <summary>
        /// A grace window of no days is none.
        /// </summary>
        public bool IsGracePeriodEnabled { get { return ItsGenuineGraceDays > 0; } }
    }
}
