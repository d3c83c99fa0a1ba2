using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Services;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiSpy.Enums;
using ChannelBand = RalnoVan.WiFi.Core.Enums.ChannelBand;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The names the network graphs (GraphViewModel, the spectrum, airtime and waterfall band view
    /// models and their drawables) read the Inssider graph model by, over what it holds. The X axis
    /// of every band graph is in MHz, as the airtime chart (the one of these a view binds to data)
    /// places its boxes at channel centre frequencies.
    /// </summary>
    internal static class GraphNames
    {
        extension(ChannelGraphDisplayTogglesEventArgs args)
        {
            public bool? NetworkAPsEnabled => args.ItsNetworkApsFlag;
            public bool? APDensityEnabled => args.ItsApDensityFlag;
            public bool? CurrentTraceEnabled => args.ItsCurrentTraceFlag;
            public bool? SpectrumDensityEnabled => args.ItsSpectrumDensityFlag;

            // GraphViewModel's four toggle commands publish the four display flags in this order
            // (network APs, AP density, current trace, spectrum density) under band names.
            public bool? ItsToggle24GHzGraphs { get => args.ItsNetworkApsFlag; set => args.ItsNetworkApsFlag = value; }
            public bool? ItsToggle5GHzGraphs { get => args.ItsApDensityFlag; set => args.ItsApDensityFlag = value; }
            public bool? ItsToggle6GHzGraphs { get => args.ItsCurrentTraceFlag; set => args.ItsCurrentTraceFlag = value; }
            public bool? ItsToggleRssiGraph { get => args.ItsSpectrumDensityFlag; set => args.ItsSpectrumDensityFlag = value; }

            public bool? NetworkAPs { get => args.ItsNetworkApsFlag; set => args.ItsNetworkApsFlag = value; }
            public bool? ApDensity { get => args.ItsApDensityFlag; set => args.ItsApDensityFlag = value; }
            public bool? CurrentTrace { get => args.ItsCurrentTraceFlag; set => args.ItsCurrentTraceFlag = value; }
            public bool? SpectrumDensity { get => args.ItsSpectrumDensityFlag; set => args.ItsSpectrumDensityFlag = value; }

            // The channels page's four overlay buttons publish the same four flags.
            public bool? ItsNetworkAPsButtonEnabled { get => args.ItsNetworkApsFlag; set => args.ItsNetworkApsFlag = value; }
            public bool? ItsApDensityButtonEnabled { get => args.ItsApDensityFlag; set => args.ItsApDensityFlag = value; }
            public bool? ItsCurrentChanTraceButtonEnabled { get => args.ItsCurrentTraceFlag; set => args.ItsCurrentTraceFlag = value; }
            public bool? ItsSpectrumDensityButtonEnabled { get => args.ItsSpectrumDensityFlag; set => args.ItsSpectrumDensityFlag = value; }
        }

        extension(NetworkViewFilters)
        {
            public static NetworkViewFilters HideHidden => NetworkViewFilters.HideHiddenNetworks;
            public static NetworkViewFilters None => NetworkViewFilters.All;
        }

        extension(NetworkGraphYAxisAlignmentEnum)
        {
            public static NetworkGraphYAxisAlignmentEnum LeftAlign => NetworkGraphYAxisAlignmentEnum.Left;

            /// <summary>Declared nowhere: a value of its own after the declared ones.</summary>
            public static NetworkGraphYAxisAlignmentEnum TwoPointFourGhz => (NetworkGraphYAxisAlignmentEnum)4;
        }

        extension(ViewTypeSelectedEventArgs args)
        {
            public ViewType ToViewType() => args.ItsViewType;

            /// <summary>A secondary view shows the basic detail level.</summary>
            public DetailLevel ToDetailLevel() => args.IsSecondaryView ? DetailLevel.Basic : DetailLevel.Full;
        }

        extension(NetworkDrawingSizeInitializer sizes)
        {
            public float GetYAxisMinRssi() => sizes.ItsMinDb;
            public float GetYAxisMaxRssi() => sizes.ItsMaxDb;
            public float GetXAxisMinMHz(ChannelBand band) => sizes.GetMinFreqMhzForBand(band);
            public float GetXAxisMaxMHz(ChannelBand band) => sizes.GetMaxFreqMhzForBand(band);
            public float GetFirstXCoordinate(ChannelBand band) => sizes.GetMinFreqMhzForBand(band);
            public float GetLastXCoordinate(ChannelBand band) => sizes.GetMaxFreqMhzForBand(band);
            public float GetLowerXCenter(ChannelBand band, NetworkGraphYAxisAlignmentEnum alignment) => sizes.GetMinFreqMhzForBandAndYAxisAlignment(band, alignment);
            public float GetUpperXCenter(ChannelBand band) => sizes.GetMaxFreqMhzForBand(band);
            public float GetXCoordinate(Channel channel) => channel.ChannelFreqMhz;
        }

        extension(TonicSweepDataProcessor processor)
        {
            /// <summary>The density map (averaged RSSI per frequency column).</summary>
            public float[,] GetAverageRssiFrame() => processor.ItsColorMap;
            public float[] GetLastSpectralReadingFrame() => processor.ItsCurrentRssi;
            public float[] GetCurrentSpectralReadings() => processor.ItsCurrentRssi;
            public HardwareVersion GetHardwareVersion() => processor.ItsHardwareVersion;
        }

        extension(Channel channel)
        {
            public double ToCenterFrequency() => channel.ChannelFreqMhz;

            /// <summary>The channel airtime limit (percent) the settings hold.</summary>
            public double ToThreshold() => ThresholdDataService.ItsChannelAirtimeThresholdStatic;
        }

        extension(ChannelDetails details)
        {
            public double ToCenterFrequency() => details.ItsCenterFreqMhz;

            /// <summary>The channel of the given band with this channel's number.</summary>
            public Channel GetActiveChannelOrPrimaryChannel(ChannelBand band) =>
                Channel.GetChannel(details.ItsChannelNumber, band) ?? new Channel(details.ItsChannelNumber, band);
        }
    }
}
