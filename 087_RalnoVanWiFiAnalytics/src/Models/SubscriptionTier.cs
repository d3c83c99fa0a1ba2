namespace RalnoVan.WiFiAnalytics.Models
{
    /// <summary>
    /// The user's subscription tier, in the order the callers compare it; the numbers are those
    /// UserSubscriptionTier.ItsTier holds (the composers give the paid views to tier 3 and up).
    /// Paid, the tier the sign-in gives a paying user, is that tier; the capture manager counts
    /// the tiers below CoconutAir as free, and Business is above Paid (its pro features).
    /// </summary>
    public enum SubscriptionTier
    {
        Free = 0,
        CoconutAir = 2,
        Paid = 3,
        Business = 4
    }
}
