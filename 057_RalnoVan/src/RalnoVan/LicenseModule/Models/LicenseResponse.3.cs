/*
 * Pairs a license response code with a license as a read-only two-item tuple.
 */
using System;
using RalnoVan.LicenseModule.Domain;

namespace RalnoVan.LicenseModule.Models
{
    public class LicenseResponse : Tuple<LicenseResponseEnum, License> {
        /// <summary>
        /// Both values are read back through the inherited Item1 and Item2 properties.
        /// </summary>
        public LicenseResponse(LicenseResponseEnum item1, License item2)
            : base(item1, item2)
        {
        }
    }
}
