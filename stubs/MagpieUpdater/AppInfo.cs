// Stand-in for MagpieUpdater (not served by any registry here): what the updater knows of the application.
namespace MagpieUpdater.Services
{
    /// <summary>The application's update URL, check throttle and branding choices.</summary>
    public class AppInfo
    {
        public AppInfo(string updateUrl, int throttleLength)
        {
            UpdateUrl = updateUrl;
            ThrottleLength = throttleLength;
        }

        public string UpdateUrl { get; }

        public int ThrottleLength { get; }

        public bool DisableMagpieBranding { get; set; }

        public bool InteropWithWinForm { get; set; }

        public string AppIconPath { get; private set; }

        public string AppName { get; private set; }

        public void SetAppIcon(string iconPath, string appName)
        {
            AppIconPath = iconPath;
            AppName = appName;
        }
    }
}
