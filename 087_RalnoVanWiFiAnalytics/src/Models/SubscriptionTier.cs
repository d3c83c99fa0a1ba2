namespace RalnoVan.WiFiAnalytics.Models
{
    /// <summary>
    /// The user's subscription tier, in the order the callers compare it; the numbers are those
    /// UserSubscriptionTier.ItsTier holds (the composers give the paid views to tier 3 and up).
    /// </summary>
    public enum SubscriptionTier
    {
        Free = 0,
        Paid = 1,
        CoconutAir = 2,
        Business = 3
    }
}
