namespace RalnoVan.Inssider.Helpers
{
    using System;

    using WiFi.Core.Enums;

    using WiSpy;

    public static class ChannelBandExtentions
    {
        /// <summary>
        /// Converts a wispy channel band to a manager channel band
        /// </summary>
        /// <param name="band">one of the values from <see cref="RalnoVan.WiSpy.Band" /></param>
        public static ChannelBand WiSpyChannelBandToNetworkChannelBand(UInt32 band)
        {
            // The argument is the raw numeric band code, compared against the casts of each Band
            // member.
            switch (band)
            {
                case (UInt32)Band.B2400:
                    return ChannelBand.B2400;
                case (UInt32)Band.A5200:
                    return ChannelBand.A5200;
                case (UInt32)Band.A5800:
                    return ChannelBand.A5800;
                // Any code outside these three bands throws ArgumentException, so callers must
                // pass only a supported band.
                default:
                    throw new ArgumentException("Invalid Band");
            }
        }
    }
}
