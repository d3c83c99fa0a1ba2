using System;

namespace RalnoVan.LicenseModule.Helpers
{
    /// <summary>
    /// Raised when the remote license API answers a feature update with something other than the
    /// expected reply; the message is that reply.
    /// </summary>
    public class LicensingErrorException : Exception
    {
        public LicensingErrorException(string message) : base(message)
        {
        }
    }
}
