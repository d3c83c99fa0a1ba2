using System;
using System.Collections.Generic;
using System.Drawing;

namespace RalnoVan.Helper
{
    public class AboutInfo
    {
        public bool ItsHasLicenseFlag { get; set; }
        public string ItsAppDisplayName { get; set; }
        public string ItsAppName { get; set; }
        public string ItsBaseKey { get; set; }
        public string ItsCopyright { get; set; }
        /// <summary>
        /// No constructor sets this, so it stays null until a caller assigns a list.
        /// </summary>
        public List<string> ItsEnabledFeatures { get; set; }
        public DateTime ItsEntitlement { get; set; }
        public Image ItsImage { get; set; }
        public string ItsLicensee { get; set; }
        public string ItsLicenseType { get; set; }
        public string ItsLinkToWebsite { get; set; }
        public string ItsVersion { get; set; }
		public string ItsTeamName { get; set; }
        public string ItsWiSpyDescription { get; set; }
    }
}
