// Stand-in for MagpieUpdater (not served by any registry here): a plain update checker that fetches no feed and finds no update.
using System.Threading.Tasks;
using System.Windows;
using MagpieUpdater.Interfaces;
using MagpieUpdater.Models;

namespace MagpieUpdater.Services
{
    /// <summary>
    /// Plain stand-in for the updater. A check fetches nothing from the application's update
    /// URL, so it never finds an update and shows no window; it only notes on the debugging
    /// logger (when one is given) what it was asked to do.
    /// </summary>
    public class Magpie
    {
        private readonly AppInfo _appInfo;
        private readonly IDebuggingInfoLogger _debuggingInfoLogger;
        private readonly AnalyticsLogger _analyticsLogger;
        private int _subscribedChannel;

        public Magpie(AppInfo appInfo, IDebuggingInfoLogger debuggingInfoLogger = null, AnalyticsLogger analyticsLogger = null)
        {
            _appInfo = appInfo;
            _debuggingInfoLogger = debuggingInfoLogger;
            _analyticsLogger = analyticsLogger;
        }

        public void CheckInBackground()
        {
            Note("Update check: no feed is fetched, no update found.");
        }

        public void ForceCheckInBackground()
        {
            Note("Forced update check: no feed is fetched, no update found.");
        }

        public void SwitchSubscribedChannel(int channelId)
        {
            _subscribedChannel = channelId;
            Note("Subscribed to update channel " + channelId + ".");
            ForceCheckInBackground();
        }

        /// <summary>Called before an update window is shown; no window is shown here.</summary>
        protected virtual void OnWindowWillBeDisplayed(Window window, Channel channel = null)
        {
        }

        /// <summary>Shows the download of an update; there is none to download here.</summary>
        protected virtual Task ShowDownloadWindow(Channel channel)
        {
            return Task.FromResult(0);
        }

        private void Note(string message)
        {
            _debuggingInfoLogger?.Log(message + " (" + _appInfo?.UpdateUrl + ")");
        }
    }
}
