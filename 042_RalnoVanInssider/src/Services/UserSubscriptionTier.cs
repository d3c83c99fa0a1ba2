namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// The subscription tier of the signed-in user; 0 (no paid tier) until a sign-in sets it.
    /// </summary>
    public static class UserSubscriptionTier
    {
        public static int ItsTier { get; set; }
    }
}
