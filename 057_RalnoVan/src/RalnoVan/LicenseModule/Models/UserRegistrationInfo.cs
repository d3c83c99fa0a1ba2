/*
 * Holds registration details (name, company, email and product key) and validates them for data
 * binding through IDataErrorInfo. A binding asks the indexer with a property name. The indexer
 * runs that property's check, records the outcome in a per-field flag and returns error text or
 * null, calling DetermineValidity on every lookup. Only the two boolean flag properties raise
 * PropertyChanged, and only when their value actually changes; the string setters raise nothing.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions; //reading and matching to regex strings such as the email address
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.LicenseModule.Models
{
    /// <summary>
    /// This class encapsulates data concerning user registration, including accessors and mutators for name, company name, email address, and product key.
    /// </summary>
    public partial class UserRegistrationInfo : NotificationObject, IDataErrorInfo
    {
        //variables
        private readonly string itsCachedProductKey;
        /// <summary>
        /// Each per-field flag is set true when its check returns error text and false when the
        /// check passes; company name has no check and no flag.
        /// </summary>
        private bool itsProductKeyValidFlag, itsUserNameValidFlag, itsUserEmailAddressValidFlag, itsUserInfoCanChangeFlag, itsValidFlag;
        private string itsProductKey, itsUserCompanyName, itsUserEmailAddress, itsUserName;
        /// <summary>
        /// No object-level error is ever reported; errors come only through the indexer.
        /// </summary>
        public string Error { get { return null; } }

        //accessors and mutators
        public string ItsCachedProductKey { get { return itsCachedProductKey; } }
        public string ItsProductKey
        {
            get { return itsProductKey; }
            set
            {
                itsProductKey = value;
            }
        }

        public string ItsUserCompanyName
        {
            get { return itsUserCompanyName; }
            set
            {
                itsUserCompanyName = value;
            }
        }
        public string ItsUserEmailAddress
        {
            get { return itsUserEmailAddress; }
            set
            {
                itsUserEmailAddress = value;
            }
        }
        public bool ItsUserInfoCanChangeFlag
        {
            get { return itsUserInfoCanChangeFlag; }
            set
            {
                if (value == itsUserInfoCanChangeFlag) return;
                itsUserInfoCanChangeFlag = value;
                RaisePropertyChanged(() => ItsUserInfoCanChangeFlag);
            }
        }
        public string ItsUserName
        {
            get { return itsUserName; }
            set
            {
                itsUserName = value;
            }
        }
        public bool ItsValidFlag
        {
            get { return itsValidFlag; }
            set
            {
                if (value == itsValidFlag) return;
                itsValidFlag = value;
                RaisePropertyChanged(() => ItsValidFlag);
            }
        }

        //initialization
        public UserRegistrationInfo() : this(null)
        {
            // Runs after the chained constructor, so the cached key ends as empty rather than null
            // and editing is allowed; the one-argument constructor leaves ItsUserInfoCanChangeFlag
            // false.
            itsUserInfoCanChangeFlag = true;
            itsCachedProductKey = string.Empty;
        }
        public UserRegistrationInfo(string cachedProductKey)
        {
            itsValidFlag = false;
            itsCachedProductKey = cachedProductKey;
        }

        #region validity checking methods
        public string this[string propertyName]
        {
            get
            {
                string result = GetValue(propertyName);
                // Runs after GetValue so it sees the flag just updated, and it runs even for
                // property names that have no check.
                DetermineValidity();
                return result;
            }
        }
        private string GetValue(string propertyName)
        {
            string result;
            switch (propertyName)
            {
                case "ItsProductKey":
                    result = ItsProductKeyColumnValid();
                    itsProductKeyValidFlag = result != null;
                    return result;
                case "ItsUserEmailAddress":
                    result = ItsUserEmailAddressColumnValid();
                    itsUserEmailAddressValidFlag = result != null;
                    return result;
                case "ItsUserName":
                    result = ItsUserNameColumnValid();
                    itsUserNameValidFlag = result != null;
                    return result;
                // Company name and any other property name are not checked and never report an
                // error.
                default:
                    return null;
            }
        }

        private string ItsUserNameColumnValid()
        {
            // Null, empty and whitespace-only names all fail.
            if (string.IsNullOrWhiteSpace(itsUserName))
            {
                return DefaultInvalidNameText();
            }
            return null;
        }
        private string DefaultInvalidNameText()
        {
            return "Click here to enter your name.";
        }
        private string ItsUserEmailAddressColumnValid()
        {
            if (string.IsNullOrWhiteSpace(itsUserEmailAddress))
            {
                return DefaultInvalidEmailText();
            }
            if (Regex.IsMatch(itsUserEmailAddress, "^[^@\\s]+@[^@\\s]+\\.[^@\\s]+$", RegexOptions.IgnoreCase) == false)
            {
                return DefaultInvalidEmailText();
            }
            return null;
        }
        private string DefaultInvalidEmailText()
        {
            return "Click here to enter your email address.";
        }

        /// <summary>
        /// returns null if product key entries are valid, returns error text if not valid.
        /// </summary>
        /// <returns></returns>
        private string ItsProductKeyColumnValid()
        {
            if (string.IsNullOrWhiteSpace(itsProductKey))
            {
                return DefaultInvalidKeyText();
            }
            else
            {
                try
                {
                    // Non-blank text of any length passes. As a side effect the stored key is
                    // uppercased with the current culture and trimmed in place, with no change
                    // notification; for example '  abcde-12345 ' becomes 'ABCDE-12345'.
                    itsProductKey = itsProductKey.ToUpper().Trim();
                    return null;
                }
                catch (FormatException)
                {
                    return DefaultInvalidKeyText();
                }
            }
        }

        /// <summary>
        /// Creates default user key text.
        /// </summary>
        /// <returns></returns>
        private string DefaultInvalidKeyText()
        {
            return "Enter your 25 character product key";
        }
        #endregion
    }
}
