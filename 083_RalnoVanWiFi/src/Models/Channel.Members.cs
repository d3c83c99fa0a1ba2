namespace RalnoVan.WiFi.Models
{
  public partial class Channel
  {
    /// <summary>
    /// The edges lie half the width either side of the centre; the label is the channel number.
    /// </summary>
    public Channel(uint channelNumber, float centerFreqMhz, float channelWidthMhz)
    {
      ItsChannelNumber = channelNumber;
      ItsCenterFreqMhz = centerFreqMhz;
      ItsChannelWidthMhz = channelWidthMhz;
      ItsMinFreqMhz = centerFreqMhz - channelWidthMhz / 2;
      ItsMaxFreqMhz = centerFreqMhz + channelWidthMhz / 2;
      ItsChannelString = channelNumber.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public string ItsChannelString { get; private set; }
  }
}
