using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RalnoVan.LicenseModule.Models
{
    /// <summary>
    /// Members the license services read under other names, and the details the activator fills in
    /// when it reads an activated license.
    /// </summary>
    public partial class License
    {
        /// <summary>
        /// The license type under the name the services use.
        /// </summary>
        public LicenseTypeEnum Type { get { return ItsLicenseType; } set { ItsLicenseType = value; } }

        public LicenseTypeEnum LicenseType { get { return ItsLicenseType; } set { ItsLicenseType = value; } }

        /// <summary>
        /// The end of the entitlement under the name the enterprise licence's time check reads.
        /// </summary>
        public DateTime Expiration { get { return ItsEntitlementExpiration; } }

        /// <summary>
        /// Tier of a server license; 0 for a license that is not a server license.
        /// </summary>
        public int ServerTier { get; set; }

        public UserRegistrationInfo ItsProductDetails { get; set; }

        public DateTime ItsGracePeriodStartDateTime { get; set; }

        public int ItsNumDaysInGracePeriod { get; set; }

        /// <summary>
        /// End of the maintenance term; DateTime.MinValue until a license says otherwise.
        /// </summary>
        public DateTime MetaCareExpiration { get; set; }

        /// <summary>
        /// Feature keys and values of the license; empty until a license says otherwise.
        /// </summary>
        public Dictionary<string, string> Features { get; set; } = new Dictionary<string, string>();

        public int ExpirationDaysRemaining { get; set; }

        /// <summary>
        /// False until whoever reads the license sets it.
        /// </summary>
        public bool IsValid { get; set; }
    }

    /// <summary>
    /// The feature name and value under the names the activator and the interaction service use.
    /// </summary>
    public partial class Feature
    {
        [XmlIgnore]
        public string Key { get { return ItsName; } set { ItsName = value; } }

        [XmlIgnore]
        public string Name { get { return ItsName; } set { ItsName = value; } }

        [XmlIgnore]
        public string Value { get { return ItsValue; } set { ItsValue = value; } }

        /// <summary>
        /// The feature name and value under the names the subscription feature injector uses.
        /// </summary>
        [XmlIgnore]
        public string ItsFeatureName { get { return ItsName; } set { ItsName = value; } }

        [XmlIgnore]
        public string ItsDescription { get { return ItsValue; } set { ItsValue = value; } }
    }

    public partial class RemoteDetails
    {
        /// <summary>
        /// The e-mail of the remote license under the name the interaction service uses.
        /// </summary>
        [XmlIgnore]
        public string Email { get { return ItsEmail; } }
    }
}
