namespace RalnoVan.Helper
{
    /// <summary>
    /// The store and account-manager addresses. They are hidden in this code base; each answers an
    /// opaque key of its own (its name, as a URN, so that callers can make a Uri of it), never a
    /// guessed address.
    /// </summary>
    public static class BuyNowDirector
    {
        public static string GetBuyNowUrl()
        {
            return "urn:" + nameof(GetBuyNowUrl);
        }

        public static string GetManagerUrl(string productKey)
        {
            return "urn:" + nameof(GetManagerUrl);
        }
    }
}
