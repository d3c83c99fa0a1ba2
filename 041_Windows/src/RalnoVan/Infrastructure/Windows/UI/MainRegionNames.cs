/*
 * Constant Prism region names; each value spells its own field name, so a region registered under
 * any other spelling will not be found by lookups that use these constants.
 */
namespace RalnoVan.Infrastructure.Windows.UI
{
    public class MainRegionNames
    {
        public const string ErrorMessageContentRegion = "ErrorMessageContentRegion";

        public const string MainContentRegion = "MainContentRegion";

        public const string NoTabMainContentRegion = "NoTabMainContentRegion";

        public const string MenuContentRegion = "MenuContentRegion";

        public const string ProgressContentRegion = "ProgressContentRegion";

        public const string ProgressNotificationRegion = "ProgressNotificationRegion";

        public const string MainContentNonTabRegion = "MainContentNonTabRegion";
    }
}
