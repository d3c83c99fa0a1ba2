/*
 * Holds a channel's scores and counts; the RF score is nullable, so it can be absent.
 */
namespace RalnoVan.WiFi.Services
{
  public class ChannelScoreInfo
  {
    public double ItsCombinedScore { get; set; }
    public int ItsCoChannelCount { get; set; }
    public int ItsOverlappingCount { get; set; }
    public double? ItsRfScore { get; set; }
    public double ItsWifiScore { get; set; }
  }
}
