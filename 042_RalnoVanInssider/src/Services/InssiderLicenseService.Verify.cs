using RalnoVan.Infrastructure.Events;
using RalnoVan.LicenseModule.Helpers;

namespace RalnoVan.Inssider.Services
{
    using License = RalnoVan.LicenseModule.Models.License;

    public abstract partial class InssiderLicenseService
    {
        /// <summary>
        /// True once a licence has passed Verify; the modules compose their views only then.
        /// </summary>
        public bool IsLicenseVerified
        {
            get { return _itsLicense != null; }
        }

        /// <summary>
        /// The aggregator imported above, for subclasses that announce what an invalid licence
        /// means for the program.
        /// </summary>
        protected IEventAggregator ItsEventAggregator
        {
            get { return _EventAggregator; }
        }

        /// <summary>
        /// Checks the licence the registration handler holds: one of no type or an invalid type
        /// goes to HandleInvalidLicense, any other to PostVerifyLicense.
        /// </summary>
        public virtual void Verify()
        {
            License license = _licenseRegistrationHandler.GetCachedLicense();

            if (license == null
                || license.ItsLicenseType == License.LicenseTypeEnum.None
                || license.ItsLicenseType == License.LicenseTypeEnum.Invalid)
            {
                HandleInvalidLicense(license);
                return;
            }

            PostVerifyLicense(license);
        }

        /// <summary>
        /// Keeps the licence that passed Verify and tells its listeners (the licence menu's trial days-left item).
        /// </summary>
        protected virtual void PostVerifyLicense(License license)
        {
            _itsLicense = license;
            _EventAggregator.GetEvent<LicenseUpdatedEvent>().Publish(license);
        }
    }
}
