namespace RalnoVan.Inssider.Models
{
    /// <summary>
    /// The older banner's names (049's capture-program launchers): a banner made from an icon and a
    /// message, and the display lengths it ranked banners by, which stand where the priority now
    /// stands (a whole number converts to a <see cref="BannerPriority"/>).
    /// </summary>
    public partial class BannerDetails
    {
        public enum Timeouts
        {
            Short = 1,
            Medium = 2,
            Long = 3
        }

        /// <summary>
        /// An auto-closing banner of the default priority.
        /// </summary>
        public static BannerDetails Create(string icon, string message)
        {
            return new BannerDetails(icon, message, new BannerPriority());
        }
    }

    public partial class BannerPriority
    {
        /// <summary>
        /// Lets callers hand the priority as its number (049 MagicStrings.BannerPriority's ranks).
        /// </summary>
        public static implicit operator BannerPriority(int priority)
        {
            return new BannerPriority(priority);
        }
    }
}
