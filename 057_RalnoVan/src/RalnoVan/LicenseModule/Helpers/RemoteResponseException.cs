using System;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule.Helpers
{
    /// <summary>
    /// Carries the server's result code so a catch block can turn it into a message through
    /// GetLicenseResponseText.
    /// </summary>
    public class RemoteResponseException : Exception
    {
        public LicenseResponseEnum ItsLicenseResponseEnum { get; private set; }

        public RemoteResponseException(LicenseResponseEnum licenseResponseEnum)
        {
            ItsLicenseResponseEnum = licenseResponseEnum;
        }
    }
}
