using System;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.Tonic.Common.Interfaces
{
    /// <summary>
    /// The time window the capture navigator has selected, which the graphs and tables draw and
    /// filter by, and the navigator's row filters.
    /// </summary>
    public interface ICaptureNavigationWindowService
    {
        DateTime ItsStartTime { get; }
        DateTime ItsEndTime { get; }
        DateTime CaptureStopTime { get; }
        DateTime AllowableTimeFrameStart { get; set; }
        DateTime AllowableTimeFrameEnd { get; set; }
        DateTime ItsCoverageWindowCaptureLeftBound { get; }
        DateTime ItsCoverageWindowCaptureRightBound { get; }

        DateTime GetStartTime();
        DateTime GetEndTime();
        DateTime GetFirstPacketTime();
        DateTime MinTimeOrLiveModeTime();
        DateTime MaxTimeOrLiveModeTime();
        DateTime GetLivePauseDateTime();
        int GetViewTimeoutSec();

        bool BssidFilter(IBssidDetails bssid);
        bool EssidFilter(IBssidDetails bssid);
        bool ScanningTechnologiesFilter(IBssidDetails bssid);
    }
}
