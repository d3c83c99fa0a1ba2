using SweepBand = RalnoVan.WiSpy.Enums.ChannelBand;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The sweep devices by the band id they sweep, the number the sweep processor announces new
    /// density data with (NewDensityDataAvailableEvent).
    /// </summary>
    public enum WiSpyDeviceType : uint
    {
        WiSpy900 = SweepBand.NINE_HUNDRED_MHZ,
        WiSpy24X2 = SweepBand.TWO_GHZ,
        WiSpyDFS = SweepBand.FIVE_GHZ
    }
}
