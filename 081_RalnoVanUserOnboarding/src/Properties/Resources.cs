namespace RalnoVan.UserOnboarding.Properties
{
    /// <summary>
    /// The tour's texts and colours that its cards read (the feedback card's button colours, as
    /// colour names a brush converter takes).
    /// </summary>
    internal static class Resources
    {
        internal static string HelpfulButtonHoveredColor => "LightGreen";

        internal static string UnhelpfulButtonDefaultColor => "LightGray";
    }
}
