/*
 * Supplies display settings for each time graph type: title, axis minimum, axis maximum and line
 * colour. These come from four lookup tables that are filled once in the constructor and only read
 * afterwards. Each getter checks its table for the key and returns a fixed fallback when the type
 * is absent, so an unmapped type never throws. The tables do not cover the same types.
 * ChannelAirShowSelector has only a title, and EventsChart has a title and a range but no colour.
 * The class is exported through MEF under ITimeGraphDesignProvider, so consumers get it through
 * composition.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Media;
using RalnoVan.Inssider.Windows.Enums;
using RalnoVan.NetworksPresenter.Windows.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.Services
{
    [Export(typeof(ITimeGraphDesignProvider))]
    public class TimeGraphDesignProvider : ITimeGraphDesignProvider
    {
        private Dictionary<TimeGraphsType, double> itsMinimumTimeGraphValuesDictionary;
        private Dictionary<TimeGraphsType, double> itsMaximumTimeGraphValuesDictionary;
        private Dictionary<TimeGraphsType, Color> itsTimeGraphColorsDictionary;
        private Dictionary<TimeGraphsType, string> itsTimeGraphTitlesDictionary;

        /// <summary>
        /// Marks this parameterless constructor as the one MEF calls when it creates the export.
        /// </summary>
        [ImportingConstructor]
        public TimeGraphDesignProvider()
        {
            // These are the axis maximums. The Network, AdditionalNetwork and three Chosen
            // signal-strength entries top out at -10 against a minimum of -100, a 90-unit span.
            // EventsChart has 1.0 here and also 1.0 as its minimum, which gives a zero-width
            // range.
            itsMaximumTimeGraphValuesDictionary = new Dictionary<TimeGraphsType, double>()
            {
                { TimeGraphsType.EventsChart, 1.0d },
                { TimeGraphsType.Network, -10.0 },
                { TimeGraphsType.AdditionalNetwork, -10.0 },
                { TimeGraphsType.ChosenBssidSignalStrength, -10.0 },
                { TimeGraphsType.ChosenChannelConnectedApsSignalStrength, -10.0 },
                { TimeGraphsType.ChosenChannelConnectedClientsSignalStrength, -10.0 },
                { TimeGraphsType.SignalToNoise, 100.0d },
                { TimeGraphsType.Retries, 1.0d },
                { TimeGraphsType.Airtime, 1.0d },
                { TimeGraphsType.ClientTransmitMcsIndex, 11.0d },
                { TimeGraphsType.ApTransmitMcsIndex, 11.0d },
                { TimeGraphsType.ApTransmitDataRate, 9607.8d },
                { TimeGraphsType.SpectrumUtilization, 1.0d },
                { TimeGraphsType.DeviceCount, 200.0d }
            };

            // These are the axis minimums, paired by key with the maximums above. Each type here
            // has a minimum below its maximum except EventsChart, where both values are 1.0.
            itsMinimumTimeGraphValuesDictionary = new Dictionary<TimeGraphsType, double>()
            {
                { TimeGraphsType.EventsChart, 1.0d },
                { TimeGraphsType.Network, -100.0 },
                { TimeGraphsType.AdditionalNetwork, -100.0 },
                { TimeGraphsType.ChosenBssidSignalStrength, -100.0 },
                { TimeGraphsType.ChosenChannelConnectedApsSignalStrength, -100.0 },
                { TimeGraphsType.ChosenChannelConnectedClientsSignalStrength, -100.0 },
                { TimeGraphsType.SignalToNoise, 0.0d },
                { TimeGraphsType.Retries, 0.0d },
                { TimeGraphsType.Airtime, 0.0d },
                { TimeGraphsType.ClientTransmitMcsIndex, 0.0d },
                { TimeGraphsType.ApTransmitMcsIndex, 0.0d },
                { TimeGraphsType.ApTransmitDataRate, 0.0d },
                { TimeGraphsType.SpectrumUtilization, 0.0d },
                { TimeGraphsType.DeviceCount, 0.0d }
            };

            // Titles cover every type in the range tables plus ChannelAirShowSelector.
            // ChosenBssidSignalStrength and ChosenChannelConnectedApsSignalStrength share the same
            // title text.
            itsTimeGraphTitlesDictionary = new Dictionary<TimeGraphsType, string>()
            {
                { TimeGraphsType.EventsChart, "Events" },
                { TimeGraphsType.ChannelAirShowSelector, "Capture Channels" },
                { TimeGraphsType.Network, "Network Signal Strength" },
                { TimeGraphsType.AdditionalNetwork, "Secondary Network Signal Strength" },
                { TimeGraphsType.ChosenBssidSignalStrength, "AP Signal Strength" },
                { TimeGraphsType.ChosenChannelConnectedApsSignalStrength, "AP Signal Strength" },
                { TimeGraphsType.ChosenChannelConnectedClientsSignalStrength, "Client Signal Strength" },
                { TimeGraphsType.SignalToNoise, "Signal to Noise Ratio" },
                { TimeGraphsType.Airtime, "Airtime Usage" },
                { TimeGraphsType.Retries, "Retries" },
                { TimeGraphsType.ClientTransmitMcsIndex, "Client Tx MCS" },
                { TimeGraphsType.ApTransmitMcsIndex, "AP Tx MCS" },
                { TimeGraphsType.ApTransmitDataRate, "AP Tx Data Rate" },
                { TimeGraphsType.SpectrumUtilization, "Spectrum Utilization" },
                { TimeGraphsType.DeviceCount, "Device Count" }
            };

            // Most entries share one RGB value. Retries and ClientTransmitMcsIndex use a second
            // value and SpectrumUtilization a third. EventsChart and ChannelAirShowSelector have
            // no entry here.
            itsTimeGraphColorsDictionary = new Dictionary<TimeGraphsType, Color>()
            {
                { TimeGraphsType.Network, Color.FromRgb(79, 56, 218) },
                { TimeGraphsType.AdditionalNetwork, Color.FromRgb(79, 56, 218) },
                { TimeGraphsType.ChosenBssidSignalStrength, Color.FromRgb(79, 56, 218) },
                { TimeGraphsType.ChosenChannelConnectedApsSignalStrength, Color.FromRgb(79, 56, 218) },
                { TimeGraphsType.ChosenChannelConnectedClientsSignalStrength, Color.FromRgb(79, 56, 218) },
                { TimeGraphsType.SignalToNoise, Color.FromRgb(79, 56, 218) },
                { TimeGraphsType.Airtime, Color.FromRgb(79, 56, 218) },
                { TimeGraphsType.Retries, Color.FromRgb(133, 102, 197) },
                { TimeGraphsType.ClientTransmitMcsIndex, Color.FromRgb(133, 102, 197) },
                { TimeGraphsType.ApTransmitMcsIndex,  Color.FromRgb(79, 56, 218) },
                { TimeGraphsType.ApTransmitDataRate, Color.FromRgb(79, 56, 218) },
                { TimeGraphsType.SpectrumUtilization, Color.FromRgb(214, 80, 58) },
                { TimeGraphsType.DeviceCount, Color.FromRgb(79, 56, 218) }
            };

        }

        /// <summary>
        /// Looks the type up in the title table; an unmapped type yields an empty string rather
        /// than an exception.
        /// </summary>
        public string GetTimeGraphTitle(TimeGraphsType timeGraphsType)
        {
            if (itsTimeGraphTitlesDictionary.ContainsKey(timeGraphsType))
            {
                return itsTimeGraphTitlesDictionary[timeGraphsType];
            }

            return "";
        }

        public double GetTimeGraphMinValue(TimeGraphsType timeGraphsType)
        {
            if (itsMinimumTimeGraphValuesDictionary.ContainsKey(timeGraphsType))
            {
                return itsMinimumTimeGraphValuesDictionary[timeGraphsType];
            }

            // A type absent from the minimum table gets 0.0. For example, ChannelAirShowSelector
            // gets 0.0 from this getter and from the maximum getter, a zero-width range.
            return 0.0d;
        }

        public double GetTimeGraphMaxValue(TimeGraphsType timeGraphsType)
        {
            if (itsMaximumTimeGraphValuesDictionary.ContainsKey(timeGraphsType))
            {
                return itsMaximumTimeGraphValuesDictionary[timeGraphsType];
            }

            // This fallback matches the minimum getter's, so any unmapped type reports a range of
            // 0.0 to 0.0.
            return 0.0d;
        }

        public Color GetTimeGraphColor(TimeGraphsType timeGraphsType)
        {
            if (itsTimeGraphColorsDictionary.ContainsKey(timeGraphsType))
            {
                return itsTimeGraphColorsDictionary[timeGraphsType];
            }

            // Unmapped types such as EventsChart and ChannelAirShowSelector get opaque black,
            // because FromRgb sets alpha to 255.
            return Color.FromRgb(0, 0, 0);
        }
    }
}
