namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// The time segment that ObservableTimeSegmentCollection holds: a device's or the Wi-Fi
    /// statistics' step of history.
    /// </summary>
    public class TimeSegment : BaseTimeSegment
    {
    }
}
