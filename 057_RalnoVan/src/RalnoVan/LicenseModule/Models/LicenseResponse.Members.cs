namespace RalnoVan.LicenseModule.Models
{
    /// <summary>
    /// Item1 and Item2 under the names the license services use, and the response made from an
    /// outcome alone.
    /// </summary>
    public partial class LicenseResponse
    {
        /// <summary>
        /// An outcome without a license of its own carries a license of type None.
        /// </summary>
        public LicenseResponse(LicenseResponseEnum response) : this(response, License.NoLicense())
        {
        }

        public License License { get { return Item2; } }

        public LicenseResponseEnum LicenseResponseEnum { get { return Item1; } }

        public LicenseResponseEnum Status { get { return Item1; } }

        public LicenseResponseEnum LicenseResponseType { get { return Item1; } }

        public LicenseResponseEnum ResponseEnum { get { return Item1; } }

        /// <summary>
        /// The type of the licence the response carries; None when it carries none.
        /// </summary>
        public License.LicenseTypeEnum LicenseType { get { return Item2 == null ? License.LicenseTypeEnum.None : Item2.LicenseType; } }

        /// <summary>
        /// A registration counts as done only when its outcome is Success.
        /// </summary>
        public RegistrationStatusEnum RegistrationStatus
        {
            get { return Item1 == LicenseResponseEnum.Success ? RegistrationStatusEnum.Registered : RegistrationStatusEnum.NotRegistered; }
        }

        /// <summary>
        /// A response for the given outcome with no license (type None); the state says why no
        /// license is known.
        /// </summary>
        public static LicenseResponse NotLicensed(LicenseResponseEnum response, LicenseState state)
        {
            return NoLicense(response);
        }
    }
}
