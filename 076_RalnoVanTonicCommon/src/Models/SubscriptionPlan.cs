namespace RalnoVan.Tonic.Common.Models
{
    /// <summary>
    /// The plan an account's subscription runs on.
    /// </summary>
    public class SubscriptionPlan
    {
        /// <summary>
        /// How long the plan runs for, as the sign-in service names it.
        /// </summary>
        public string Term { get; set; }
    }
}
