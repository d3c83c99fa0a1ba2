using System.Drawing;

namespace RalnoVan.Chrome.Resources
{
    /// <summary>
    /// The light theme's icons. The pictures themselves are not in the source, so each is a blank placeholder of
    /// icon size.
    /// </summary>
    public static class Images
    {
        public static Bitmap Accept => Blank();

        public static Bitmap AcceptHover => Blank();

        public static Bitmap AcceptPush => Blank();

        public static Bitmap ArrorCollapseAltHover => Blank();

        public static Bitmap ArrorCollapseAltPushDark => Blank();

        public static Bitmap ArrorCollapseHoverDark => Blank();

        public static Bitmap ArrorCollapsePushDark => Blank();

        public static Bitmap ArrowCollapseDark => Blank();

        public static Bitmap ArrowExpandAltHoverDark => Blank();

        public static Bitmap CameraDark => Blank();

        public static Bitmap CameraHoverDark => Blank();

        public static Bitmap CameraPushDark => Blank();

        public static Bitmap Close => Blank();

        public static Bitmap CloseHover => Blank();

        public static Bitmap ClosePush => Blank();

        public static Bitmap File => Blank();

        public static Bitmap FileHover => Blank();

        public static Bitmap FilePush => Blank();

        public static Bitmap License => Blank();

        public static Bitmap LicenseHover => Blank();

        public static Bitmap LicensePush => Blank();

        public static Bitmap NoiseLine => Blank();

        public static Bitmap OverlayAvgCurveLightSchemeEnabled => Blank();

        public static Bitmap OverlayAvgCurveLightSchemeHover => Blank();

        public static Bitmap OverlayAvgCurveLightSchemePush => Blank();

        public static Bitmap OverlayMaxCurveLightSchemeEnabled => Blank();

        public static Bitmap OverlayMaxCurveLightSchemeHover => Blank();

        public static Bitmap OverlayMaxCurveLightSchemePush => Blank();

        public static Bitmap SettingHover => Blank();

        public static Bitmap SettingPush => Blank();

        public static Bitmap Settings => Blank();

        public static Bitmap Vistumbler => Blank();

        public static Bitmap VistumblerHover => Blank();

        public static Bitmap VistumblerPush => Blank();

        private static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }
    }
}
