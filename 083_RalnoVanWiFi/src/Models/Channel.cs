/*
 * Describes one channel by its number, plus its center, lowest and highest frequency and its
 * width, in MHz.
 */
using System;

namespace RalnoVan.WiFi.Models
{
  public partial class Channel
  {
    public float ItsCenterFreqMhz { get; private set; }
    public float ItsMaxFreqMhz { get; private set; }
    public float ItsMinFreqMhz { get; private set; }
    public UInt32 ItsChannelNumber { get; private set; }
    public float ItsChannelWidthMhz { get; }
  }
}
