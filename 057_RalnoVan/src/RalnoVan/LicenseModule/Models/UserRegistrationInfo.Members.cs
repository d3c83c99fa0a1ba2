namespace RalnoVan.LicenseModule.Models
{
    /// <summary>
    /// The validity roll-up used by the indexer, the registration values under the names the
    /// services use, and the values the activator reads from an activated license.
    /// </summary>
    public partial class UserRegistrationInfo
    {
        public string ProductKey { get { return ItsProductKey; } set { ItsProductKey = value; } }

        public string Email { get { return ItsUserEmailAddress; } set { ItsUserEmailAddress = value; } }

        public string LicensingMethod { get; set; }

        public string MemberTypeServerId { get; set; }

        /// <summary>
        /// The product key as the activator reads it back from the license.
        /// </summary>
        public string DecodePk { get; set; }

        /// <summary>
        /// The whole entry is valid only while none of the checked fields has an error text.
        /// </summary>
        private void DetermineValidity()
        {
            ItsValidFlag = !(itsProductKeyValidFlag || itsUserNameValidFlag || itsUserEmailAddressValidFlag);
        }
    }
}
