/*
 * Pairs a LicenseResponseEnum with a License in one tuple value.
 */
using System;

namespace RalnoVan.LicenseModule.Models
{
    public class LicenseResponse : Tuple<LicenseResponseEnum, License>
    {
        /// <summary>
        /// The base Tuple exposes lre as Item1 and l as Item2.
        /// </summary>
        public LicenseResponse(LicenseResponseEnum lre, License l) : base(lre, l)
        {
        }
    }
}
