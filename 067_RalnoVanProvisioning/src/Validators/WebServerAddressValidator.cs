using System;

namespace RalnoVan.Provisioning.Validators
{
    /// <summary>
    /// Accepts the address of a web server the sign-in may be sent on to: an absolute https
    /// address that carries no user name or password.
    /// </summary>
    public class WebServerAddressValidator
    {
        public bool TryValidate(Uri address, out ValidationResult result)
        {
            result = new ValidationResult();

            if (address == null || !address.IsAbsoluteUri)
                result.ErrorMessage = "The address is not absolute.";
            else if (address.Scheme != Uri.UriSchemeHttps)
                result.ErrorMessage = "The address is not https.";
            else if (!string.IsNullOrEmpty(address.UserInfo))
                result.ErrorMessage = "The address carries credentials.";
            else
                result.IsValid = true;

            return result.IsValid;
        }
    }
}
