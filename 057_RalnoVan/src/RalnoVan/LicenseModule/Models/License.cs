/*
 * Models the license the application acts on: a type from LicenseTypeEnum with its feature names,
 * entitlement expiry, remaining trial days and registration details. It also has two factories for
 * the Invalid and None starting states. The other classes are shapes for XmlSerializer to fill
 * from a reply whose root is rsp with a stat attribute. DetailsResponse reads a pkey element
 * carrying email, key and activation-count attributes and lists of activations, features and tags.
 * PKeyIdResponse reads a pkey element carrying only an integer id.
 */
using System;
using System.Collections.Generic;

namespace RalnoVan.LicenseModule.Models
{
    public partial class License
    {
        /// <summary>
        /// The possible user privledge levels in terms of what features should be lit and how the application should act.
        /// </summary>
        public enum LicenseTypeEnum { None, Trial, Full, Enterprise, Subscription, Invalid, ValidNoGraceBase, ValidNoGraceEnterprise, Single, Server, NotAvailable, SubscriptionNotGenuine, TrialNotGenuine, Perpetual,
            /// <summary>
            /// Only the aliases at the end carry explicit values, so every other member takes its
            /// position counting from zero: None is 0, Trial 1, Invalid 5 and ProTrial 31.
            /// Inserting a member ahead of others renumbers all the members that follow it.
            /// </summary>
            IntegratedEdition, IntegratedEditionTrial, IntegratedEditionExpired, UsageTrial, UsageFull, UsageExpired, MetaCare, MetaCareTrial, Unknown, NotLicensed, Business,
            Pirated, Registered, Library, Score,
            // Names the Mac registration window uses: an unlicensed user holds the type every new
            // or refused licence has (None); Active is a licence the host activated, which no
            // licence host here hands out.
            Active,
            // Names the licence reactivation and storage use: a Pro licence and its trial, which no
            // licence host here hands out; an evaluation licence is a trial.
            Pro, ProTrial, LicenseType_Pro = Pro, LicenseType_ProTrial = ProTrial, Evaluation = Trial,
            /// <summary>
            /// Unlicensed, Evaluation, LicenseType_Pro and LicenseType_ProTrial reuse the values of
            /// None, Trial, Pro and ProTrial, so each pair compares equal, and calling ToString on
            /// such a value may give either name.
            /// </summary>
            Unlicensed = None };
        /// <summary>
        /// The constructor sets only the type, so the feature list stays null, the expiry stays
        /// DateTime.MinValue and the trial days stay 0 until a caller assigns them.
        /// </summary>
        private List<string> itsFeatures;
        private DateTime itsEntitlementExpiration;
        private LicenseTypeEnum itsLicenseType;
        private UserRegistrationInfo itsUserRegistrationInfo;
        private int itsTrialDaysRemaining;
        public List<string> ItsFeatures { get { return itsFeatures; } set { itsFeatures = value; } }
        public DateTime ItsEntitlementExpiration { get { return itsEntitlementExpiration; } set { itsEntitlementExpiration = value; } }
        public LicenseTypeEnum ItsLicenseType { get { return itsLicenseType; } set { itsLicenseType = value; } }
        public int ItsTrialDaysRemaining { get { return itsTrialDaysRemaining; } set { itsTrialDaysRemaining = value; } }
        /// <summary>
        /// The setter keeps the reference it is given, so the same UserRegistrationInfo can be
        /// changed through this license and through any other holder of it.
        /// </summary>
        public UserRegistrationInfo ItsUserRegistrationInfo { get { return itsUserRegistrationInfo; } set { itsUserRegistrationInfo = value; } }

        /// <summary>
        /// Creates an invalid license object which is often used to describe a user that does not have privledges to use the purchaseable portions of the software.
        /// </summary>
        /// <returns></returns>
        public static License Invalid()
        {
            // The initializer runs after the constructor, replacing its None with Invalid.
            return new License() { ItsLicenseType = LicenseTypeEnum.Invalid };
        }
        /// <summary>
        /// Creates a license object which is often used to describe a newly installed user that has not yet been assigned a privledge level.
        /// </summary>
        /// <returns></returns>
        public static License NoLicense()
        {
            // Gives the same state as a plain new License(): type None and nothing else set.
            return new License() { ItsLicenseType = LicenseTypeEnum.None };
        }
        public License()
        {
            // None is 0, the default value any enum field already holds.
            itsLicenseType = LicenseTypeEnum.None;
        }
    }

    //PortableActivation XML parsing classes
    [Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("rsp")]
    public class DetailsResponse
    {
        /// <summary>
        /// Read from an rsp root element; its stat attribute is kept as raw text and is not checked
        /// here, and its pkey child becomes ItsRemoteDetails.
        /// </summary>
        private RemoteDetails itsRemoteDetails;
        private string itsStat;
        [System.Xml.Serialization.XmlElement("pkey")]
        public RemoteDetails ItsRemoteDetails { get { return itsRemoteDetails; } set { itsRemoteDetails = value; } }
        [System.Xml.Serialization.XmlAttribute("stat")]
        public string ItsStat { get { return itsStat; } set { itsStat = value; } }
    }
    /// <summary>
    /// Shares the rsp root name with DetailsResponse, so the same reply text fits either class; the
    /// caller picks which serializer to run, and with this one only the pkey id is kept.
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("rsp")]
    public class PKeyIdResponse
    {
        private PKeyId itsPKeyId;
        private string itsStat;
        [System.Xml.Serialization.XmlElement("pkey")]
        public PKeyId ItsPKeyId { get { return itsPKeyId; } set { itsPKeyId = value; } }
        [System.Xml.Serialization.XmlAttribute("stat")]
        public string ItsStat { get { return itsStat; } set { itsStat = value; } }
    }
    [Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("pkey")]
    public class PKeyId
    {
        private int itsId;
        /// <summary>
        /// The id attribute is parsed as an int; text that is not an integer makes
        /// XmlSerializer.Deserialize throw InvalidOperationException.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("id")]
        public int ItsId { get { return itsId; } set { itsId = value; } }
    }
    /// <summary>
    /// XML parsing class
    /// </summary>
    [Serializable()]
    [System.Xml.Serialization.XmlRootAttribute("pkey", Namespace = "", IsNullable = false)]
    public partial class RemoteDetails
    {
        /// <summary>
        /// Each list starts empty, so when the activations, features or tags element is absent the
        /// list stays empty rather than null; each act, feature or tag child element adds one item.
        /// </summary>
        [System.Xml.Serialization.XmlArray("activations")]
        [System.Xml.Serialization.XmlArrayItemAttribute("act", typeof(Act))]
        public System.Collections.Generic.List<Act> ItsActivationList = new System.Collections.Generic.List<Act>();
        [System.Xml.Serialization.XmlArray("features")]
        [System.Xml.Serialization.XmlArrayItemAttribute("feature", typeof(Feature))]
        public System.Collections.Generic.List<Feature> ItsFeatureList = new System.Collections.Generic.List<Feature>();
        [System.Xml.Serialization.XmlArray("tags")]
        [System.Xml.Serialization.XmlArrayItemAttribute("tag", typeof(Tag))]
        public System.Collections.Generic.List<Tag> ItsTagList = new System.Collections.Generic.List<Tag>();
        private string itsEmail;
        /// <summary>
        /// The activation counts stay strings exactly as read from acts and acts_used, so any
        /// arithmetic on them needs parsing first.
        /// </summary>
        private string itsTotalActivations;
        private string itsUsedActivations;
        private string itsProductKey;
        [System.Xml.Serialization.XmlAttribute("email")]
        public string ItsEmail
        {
            get
            {
                return this.itsEmail;
            }
            set
            {
                this.itsEmail = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("key")]
        public string ItsKey
        {
            get
            {
                return this.itsProductKey;
            }
            set
            {
                this.itsProductKey = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("acts")]
        public string ItsTotalActivations
        {
            get
            {
                return this.itsTotalActivations;
            }
            set
            {
                this.itsTotalActivations = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("acts_used")]
        public string ItsUsedActivations
        {
            get
            {
                return this.itsUsedActivations;
            }
            set
            {
                this.itsUsedActivations = value;
            }
        }
    }

    [System.SerializableAttribute()]
    public class Act
    {
        /// <summary>
        /// Date, address and type stay as raw attribute text; only the id is parsed, as an int.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("date")]
        public string ItsDate;
        [System.Xml.Serialization.XmlAttribute("id")]
        public int ItsId;
        [System.Xml.Serialization.XmlAttribute("ip")]
        public string ItsIpAddress;
        [System.Xml.Serialization.XmlAttribute("type")]
        public string ItsType;
    }
    [System.SerializableAttribute()]
    public partial class Feature
    {
        private string itsFeatureName;
        private string itsFeatureValue;
        [System.Xml.Serialization.XmlAttribute("name")]
        public string ItsName
        {
            get
            {
                return this.itsFeatureName;
            }
            set
            {
                this.itsFeatureName = value;
            }
        }

        [System.Xml.Serialization.XmlAttribute("value")]
        public string ItsValue
        {
            get
            {
                return this.itsFeatureValue;
            }
            set
            {
                this.itsFeatureValue = value;
            }
        }
    }
    [System.SerializableAttribute()]
    public class Tag
    {
        private string itsTagName;
        [System.Xml.Serialization.XmlAttribute("name")]
        public string ItsName
        {
            get
            {
                return this.itsTagName;
            }
            set
            {
                this.itsTagName = value;
            }
        }
    }
}
