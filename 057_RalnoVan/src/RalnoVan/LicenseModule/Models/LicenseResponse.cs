using System;

namespace RalnoVan.LicenseModule.Models
{
    /// <summary>
    /// A pair of check outcome and licence; Item1 and Item2 are exposed under readable names.
    /// </summary>
    public partial class LicenseResponse : Tuple<LicenseResponseEnum, License>
    {
        public License ItsLicense { get { return Item2; } }
        public LicenseResponseEnum ItsResponse { get { return Item1; } }

        /// <summary>
        /// Creates a lowest possible privledge level license invalid license response.
        /// </summary>
        /// <param name="response">Reason license was deemed invalid.</param>
        /// <returns></returns>
        public static LicenseResponse InvalidLicense(LicenseResponseEnum response)
        {
            return new LicenseResponse(response, License.Invalid());
        }
        /// <summary>
        /// Pairs the given reason with a licence of type None rather than Invalid.
        /// </summary>
        public static LicenseResponse NoLicense(LicenseResponseEnum response)
        {
            return new LicenseResponse(response, License.NoLicense());
        }
        public LicenseResponse(LicenseResponseEnum response, License license) : base(response, license)
        {

        }
    }
}
