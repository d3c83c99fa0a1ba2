namespace RalnoVan.Inssider.Services.LicenseState
{
    /// <summary>
    /// The product a licence is bought for.
    /// </summary>
    public enum LicenseType
    {
        Inssider
    }

    public static class LicenseTypeExtensions
    {
        /// <summary>
        /// The purchase page of a product; no address is built in, so the key of the page is
        /// returned.
        /// </summary>
        public static string GetPurchaseURL(this LicenseType licenseType)
        {
            return nameof(GetPurchaseURL) + "." + licenseType;
        }
    }
}
