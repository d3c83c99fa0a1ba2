using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule
{
    /// <summary>
    /// Turns a cached product key into the registration details the activator fills from the
    /// license.
    /// </summary>
    internal static class ProductDetailsTranslator
    {
        /// <summary>
        /// The details start with the key as their cached key; the other values are read later.
        /// </summary>
        internal static UserRegistrationInfo Translate(string productKey)
        {
            return new UserRegistrationInfo(productKey);
        }
    }
}
