namespace RalnoVan.Inssider.Services
{
    #region Using Directives

    using RalnoVan.Infrastructure.Drawing;

    #endregion

    /// <summary>
    /// The colours the network views draw with; a program's own factory derives from it and is
    /// exported under this type.
    /// </summary>
    public class InssiderColorFactory
    {
        public static Color SelectedGroupColor = Color.FromArgb(255, 38, 85, 135);
        public static Color SelectedMemberColor = Color.FromArgb(255, 214, 214, 214);

        private static readonly Color ApplicationBackgroundColor = Color.FromArgb(255, 5, 5, 5);
        private static readonly Color CoChannelColor = Color.FromArgb(255, 237, 101, 101);
        private static readonly Color OverlappingColor = Color.FromArgb(255, 255, 136, 0);
        private static readonly Color UtilizationColor = Color.FromArgb(255, 52, 173, 0);

        public virtual Color GetApplicationBackgroundColor()
        {
            return ApplicationBackgroundColor;
        }

        public virtual Color GetSelectedGroupColor()
        {
            return SelectedGroupColor;
        }

        /// <summary>
        /// The colour of networks on the selected network's channel.
        /// </summary>
        public virtual Color GetCoChannelColor()
        {
            return CoChannelColor;
        }

        /// <summary>
        /// The colour of networks whose channels overlap the selected network's.
        /// </summary>
        public virtual Color GetOverlappingColor()
        {
            return OverlappingColor;
        }

        public virtual Color GetUtilizationColor()
        {
            return UtilizationColor;
        }
    }
}
