namespace RalnoVan.LicenseModule.Models
{
    /// <summary>
    /// Methods for copying saved user registration information.
    /// </summary>
    public static class RegistrationInfoCopier
    {
        /// <summary>
        /// A method for copying saved user registration information.
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static UserRegistrationInfo Copy(this UserRegistrationInfo info) 
        {
            // The cached key goes through the constructor because it is read-only afterwards.
            // Name, flags and validity are not copied, so the copy starts invalid and
            // ItsUserInfoCanChangeFlag starts false.
            UserRegistrationInfo user = new UserRegistrationInfo(info.ItsCachedProductKey);
            user.ItsProductKey = info.ItsProductKey;
            user.ItsUserCompanyName = info.ItsUserCompanyName;
            user.ItsUserEmailAddress = info.ItsUserEmailAddress;
            return user;
        }
    }
}
