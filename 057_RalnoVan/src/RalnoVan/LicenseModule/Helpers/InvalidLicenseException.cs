using System;

namespace RalnoVan.LicenseModule.Helpers
{
    /// <summary>
    /// Carries no message or data; the exception type alone marks the license as invalid.
    /// </summary>
    public class InvalidLicenseException : Exception
    {
        public InvalidLicenseException()
        {
        }
    }
}
