/*
 * Holds one application's registration settings: identity (guid, id, name), data file name,
 * expected features, purchase, trial, MetaCare and privacy links with their button texts, custom
 * style, and trial state. Every property reads and writes its private field directly with no
 * validation, so reference-typed values stay null until assigned. The class is partial, and two
 * obsolete auto-properties remain at the end.
 */
using System;
using System.Collections.Generic;

namespace RalnoVan.LicenseModule.Models
{
    public partial class ApplicationRegistrationInfo
    {
        #region Fields

        private string itsApplicationGuid;
        private int itsApplicationId;
        private string itsApplicationName;
        private Uri itsBuyNowUri;
        private string itsDatFileName;
        /// <summary>
        /// Stores whatever list reference is assigned, so changes made through the caller's list
        /// show up here and the reverse.
        /// </summary>
        private List<Feature> itsExpectedFeatureList;

        private string itsPostLicensedBuyText;
        private string itsEntitlementExpiredBuyText;
        private Uri itsPostLicensedBuyUri;
        private Uri itsRequestTrialKeyUri;
        private Uri itsEntitlementExpiredBuyUri;
        private Uri itsMetaCareInfoUri;
        private Uri itsPersonalPrivacyPolicyUri;

        private string itsCustomStyle;
        /// <summary>
        /// Unlike the other fields, this one does not keep its language default, because the
        /// constructor sets it.
        /// </summary>
        private bool itsTrialInUseFlag;
        private string itsTrialKey;

        #endregion


        public ApplicationRegistrationInfo()
        {
            // New instances start with a trial marked as in use, so a caller that never sets the
            // flag sees true.
            ItsTrialInUseFlag = true;
        }


        #region Public Properties

        public string ItsApplicationGuid
        {
            get { return itsApplicationGuid; }
            set { itsApplicationGuid = value; }
        }

        public int ItsApplicationId
        {
            get { return itsApplicationId; }
            set { itsApplicationId = value; }
        }

        public string ItsApplicationName
        {
            get { return itsApplicationName; }
            set { itsApplicationName = value; }
        }

        public Uri ItsBuyNowUri
        {
            get { return itsBuyNowUri; }
            set { itsBuyNowUri = value; }
        }

        public string ItsDatFileName
        {
            get { return itsDatFileName; }
            set { itsDatFileName = value; }
        }

        /// <summary>
        /// The getter returns the stored list itself, so adding or removing entries changes this
        /// object's state.
        /// </summary>
        public List<Feature> ItsExpectedFeatureList
        {
            get { return itsExpectedFeatureList; }
            set { itsExpectedFeatureList = value; }
        }

        public string ItsPostLicensedBuyText
        {
            get { return itsPostLicensedBuyText; }
            set { itsPostLicensedBuyText = value; }
        }

        public string ItsEntitlementExpiredBuyText
        {
            get { return itsEntitlementExpiredBuyText; }
            set { itsEntitlementExpiredBuyText = value; }
        }

        public Uri ItsPostLicensedBuyUri
        {
            get { return itsPostLicensedBuyUri; }
            set { itsPostLicensedBuyUri = value; }
        }

        /// <summary>
        /// A null value here means no trial request link is configured.
        /// </summary>
        public Uri ItsRequestTrialKeyUri
        {
            get { return itsRequestTrialKeyUri; }
            set { itsRequestTrialKeyUri = value; }
        }

        public Uri ItsEntitlementExpiredBuyUri
        {
            get { return itsEntitlementExpiredBuyUri; }
            set { itsEntitlementExpiredBuyUri = value; }
        }

        public Uri ItsMetaCareInfoUri
        {
            get { return itsMetaCareInfoUri; }
            set { itsMetaCareInfoUri = value; }
        }

        public Uri ItsPersonalPrivacyPolicyUri
        {
            get { return itsPersonalPrivacyPolicyUri; }
            set { itsPersonalPrivacyPolicyUri = value; }
        }

        public string ItsCustomStyle
        {
            get { return itsCustomStyle; }
            set { itsCustomStyle = value; }
        }

        /// <summary>
        /// True unless a caller clears it, because of the constructor.
        /// </summary>
        public bool ItsTrialInUseFlag
        {
            get { return itsTrialInUseFlag; }
            set { itsTrialInUseFlag = value; }
        }

        /// <summary>
        /// Plain text with no format check here; key normalisation is done elsewhere.
        /// </summary>
        public string ItsTrialKey
        {
            get { return itsTrialKey; }
            set { itsTrialKey = value; }
        }

        #endregion


        #region Obsolete Name-Value Map

        /// <summary>
        /// Any use produces an obsolete warning at compile time. Like the next property, it is an
        /// auto-property with no field in the Fields region.
        /// </summary>
        [Obsolete("No longer displaying feature information. " +
                  "Replaced by MetaCare expiration and link to WhatIsMetaCare?")]
        public Dictionary<string, string> ItsPossibleFeaturesMap { get; set; }

        [Obsolete("No longer displaying feature information. " +
                  "Replaced by MetaCare expiration and link to WhatIsMetaCare?")]
        public Uri ItsMissingFeatureMoreInfoUri { get; set; }

        #endregion
    }
}
