using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFi.Core.Interfaces;
using System;
using System.ComponentModel.Composition;

namespace RalnoVan.Tonic.Common.Services
{
    /// <summary>
    /// The one time window the graphs and tables draw and filter by. The capture navigator sets its bounds
    /// (AllowableTimeFrameStart/End); until it does, the window is open at both ends and live: its open end
    /// is the current time. The navigator sets no row filters and no pause, so every row passes and the
    /// pause moment is the current time.
    /// </summary>
    [Export(typeof(ICaptureNavigationWindowService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CaptureNavigationWindowService : ICaptureNavigationWindowService
    {
        #region properties

        public DateTime AllowableTimeFrameStart { get; set; } = DateTime.MinValue;

        public DateTime AllowableTimeFrameEnd { get; set; } = DateTime.MaxValue;

        public DateTime ItsStartTime => AllowableTimeFrameStart;

        public DateTime ItsEndTime => AllowableTimeFrameEnd;

        public DateTime ItsCoverageWindowCaptureLeftBound => AllowableTimeFrameStart;

        public DateTime ItsCoverageWindowCaptureRightBound => AllowableTimeFrameEnd;

        /// <summary>
        /// Where the time graphs end: the window's end, or the current time while it is live.
        /// </summary>
        public DateTime CaptureStopTime => MaxTimeOrLiveModeTime();

        #endregion

        #region methods

        public DateTime GetStartTime() => AllowableTimeFrameStart;

        public DateTime GetEndTime() => AllowableTimeFrameEnd;

        public DateTime MinTimeOrLiveModeTime() => AllowableTimeFrameStart == DateTime.MinValue ? DateTime.Now : AllowableTimeFrameStart;

        public DateTime MaxTimeOrLiveModeTime() => AllowableTimeFrameEnd == DateTime.MaxValue ? DateTime.Now : AllowableTimeFrameEnd;

        /// <summary>
        /// The time the running waterfall's newest line stands at, from which its time axis counts back.
        /// </summary>
        public DateTime GetFirstPacketTime() => MaxTimeOrLiveModeTime();

        public DateTime GetLivePauseDateTime() => DateTime.Now;

        /// <summary>
        /// No view timeout is set: nothing ages out of the views.
        /// </summary>
        public int GetViewTimeoutSec() => int.MaxValue;

        public bool BssidFilter(IBssidDetails bssid) => true;

        public bool EssidFilter(IBssidDetails bssid) => true;

        public bool ScanningTechnologiesFilter(IBssidDetails bssid) => true;

        #endregion
    }
}
