/*
 * Holds the display data for a banner (icon, message, button text, link, warning and auto-close
 * flags), its action delegates and its priority, and manages a pause that clears itself. Setting
 * the paused flag to true on a refreshable banner starts a background delay that sets the flag
 * back to false once the pause interval has passed.
 */
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Extensions;

namespace RalnoVan.Inssider.Models
{
    public partial class BannerDetails
    {
        private bool _bannerPaused;
        /// <summary>
        /// This is in minutes, with a default of three. ResumeAfterPauseAsync converts it to
        /// milliseconds, so 3 becomes 180,000 ms.
        /// </summary>
        private int _bannerPauseIntervalMinutes = 3;
        private string _bannerIcon;
        private string _bannerMessage;
        private string _buttonMessage;
        private string _linkUrl;
        private bool _warningBannerFlag;
        private bool _autoCloseBannerFlag;
        private BannerPriority _bannerPriority;
        private bool _bannerRefreshableFlag;

        public delegate void ButtonActionDelegate();

        public delegate void LinkActionDelegate();

        /// <summary>
        /// These are public delegate fields that stay null until assigned, and nothing in this
        /// class invokes them.
        /// </summary>
        public ButtonActionDelegate ItsButtonAction;
        public LinkActionDelegate ItsLinkAction;

        public string ItsBannerIcon
        {
            get { return _bannerIcon; }
            set { _bannerIcon = value; }
        }

        public string ItsBannerMessage
        {
            get { return _bannerMessage; }
            set { _bannerMessage = value; }
        }

        public string ItsButtonMessage
        {
            get { return _buttonMessage; }
            set { _buttonMessage = value; }
        }

        public string ItsLinkUrl
        {
            get { return _linkUrl; }
            set { _linkUrl = value; }
        }

        public bool ItsWarningBannerFlag
        {
            get { return _warningBannerFlag; }
            set { _warningBannerFlag = value; }
        }

        public bool ItsAutoCloseBannerFlag
        {
            get { return _autoCloseBannerFlag; }
            set { _autoCloseBannerFlag = value; }
        }

        public BannerPriority ItsBannerPriority
        {
            get { return _bannerPriority; }
            set { _bannerPriority = value; }
        }

        public bool ItsBannerRefreshableFlag
        {
            get { return _bannerRefreshableFlag; }
            set { _bannerRefreshableFlag = value; }
        }

        public int ItsBannerPauseIntervalMinutes
        {
            get { return _bannerPauseIntervalMinutes; }
            set { _bannerPauseIntervalMinutes = value; }
        }

        public bool ItsBannerPausedFlag
        {
            get { return _bannerPaused; }
            set
            {
                // Setting the same value again returns early, so pausing a banner that is already
                // paused does not start a second delay.
                if (_bannerPaused == value)
                {
                    return;
                }

                _bannerPaused = value;

                // Only a change from unpaused to paused on a refreshable banner schedules the
                // resume. Unpausing, or pausing a non-refreshable banner, schedules nothing. The
                // refreshable flag is read at the moment of pausing, not later.
                if (_bannerPaused && ItsBannerRefreshableFlag)
                {
                    TaskUtility.InvokeAsync(() => ResumeAfterPauseAsync());
                }
            }
        }

        /// <summary>
        /// The refreshable flag, button text, link and actions are not set here and keep their
        /// defaults until assigned. Auto-close defaults to true and warning to false.
        /// </summary>
        public BannerDetails(string icon, string message, BannerPriority bannerPriority, bool autoCloseFlag = true, bool warningBannelFlag = false)
        {
            ItsBannerIcon = icon;
            ItsBannerMessage = message;
            ItsWarningBannerFlag = warningBannelFlag;
            ItsAutoCloseBannerFlag = autoCloseFlag;
            ItsBannerPriority = bannerPriority;
        }

        private async Task ResumeAfterPauseAsync()
        {
            await Task.Delay(ItsBannerPauseIntervalMinutes * 60 * 1000);
            // The flag is cleared through the property, so if the banner was already unpaused
            // during the wait, the early return makes this a no-op.
            ItsBannerPausedFlag = false;
        }
    }
}
