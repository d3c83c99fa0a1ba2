/*
 * Turns a PacketMetaData object into an ordered list of ContextualPacketProperty name/value rows
 * for a WPF binding. Rows for particular frame types come first, then optional fields that are
 * added only when set. RATE and SIGNAL STRENGTH come last and are added for any non-null metadata.
 * Status and reason codes get their text from the StatusCodeMeaningConverter and
 * ReasonCodeMeaningConverter tables. Conversion is one-way.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    public class PacketMetaDataToContextualPacketPropertyConverter : IValueConverter
    {
        /// <summary>
        /// Returns an empty list, not null, when the value is not PacketMetaData, so a bound items
        /// control simply shows no rows. Rows appear in the order the checks below run.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The as cast turns both null and a wrongly typed value into null instead of throwing.
            PacketMetaData metaData = value as PacketMetaData;
            List<ContextualPacketProperty> properties = new List<ContextualPacketProperty>();
            if (metaData != null)
            {
                // Only null is replaced by "Wildcard SSID"; an empty string is shown as an empty
                // value.
                if (metaData.FrameType == 64u)
                {
                    ContextualPacketProperty item = new ContextualPacketProperty
                    {
                        Name = "SSID",
                        Value = (metaData.SSID ?? "Wildcard SSID"),
                        ValueCanWrap = true
                    };
                    properties.Add(item);
                }
                // For this frame type there is no placeholder: a null or empty SSID adds no row at
                // all.
                if (metaData.FrameType == 328912u && !string.IsNullOrEmpty(metaData.SSID))
                {
                    ContextualPacketProperty property = new ContextualPacketProperty
                    {
                        Name = "SSID",
                        Value = metaData.SSID,
                        ValueCanWrap = true
                    };
                    properties.Add(property);
                }
                if (metaData.FrameType == 136u)
                {
                    ContextualPacketProperty property = new ContextualPacketProperty
                    {
                        Name = "CHANNEL WIDTH",
                        Value = NumberConverter.ConvertIntSpeed(metaData.ChannelWidth) + " MHz",
                        ValueCanWrap = true
                    };
                    properties.Add(property);
                }
                // Added for any frame type whenever a code is present. Code 17 renders "17 (AP
                // unable to handle additional clients)"; code 4 is not in the table and renders
                // just "4". ContainsKey is checked before indexing, so unknown codes never throw.
                if (metaData.StatusCode.HasValue)
                {
                    ContextualPacketProperty property = new ContextualPacketProperty
                    {
                        Name = "STATUS CODE",
                        Value = metaData.StatusCode.Value + (StatusCodeMeaningConverter.STATUS_CODE_MEANING.ContainsKey(metaData.StatusCode.Value) ? (" (" + StatusCodeMeaningConverter.STATUS_CODE_MEANING[metaData.StatusCode.Value] + ")") : string.Empty),
                        ValueCanWrap = true
                    };
                    properties.Add(property);
                }
                // Code 4 renders "4 (Disassociated due to inactivity)"; code 42 has no entry and
                // renders "42".
                if (metaData.ReasonCode.HasValue)
                {
                    ContextualPacketProperty property = new ContextualPacketProperty
                    {
                        Name = "REASON CODE",
                        Value = metaData.ReasonCode.Value + (ReasonCodeMeaningConverter.REASON_CODE_MEANING.ContainsKey(metaData.ReasonCode.Value) ? (" (" + ReasonCodeMeaningConverter.REASON_CODE_MEANING[metaData.ReasonCode.Value] + ")") : string.Empty),
                        ValueCanWrap = true
                    };
                    properties.Add(property);
                }
                // Needs both frame type 200 and a non-null flag; true maps to "Power Save Mode",
                // false to "Normal Power Mode".
                if (metaData.FrameType == 200 && metaData.PowerManagementFlag.HasValue)
                {
                    ContextualPacketProperty property = new ContextualPacketProperty
                    {
                        Name = "POWER MANAGEMENT FLAG",
                        Value = (metaData.PowerManagementFlag.Value ? "Power Save Mode" : "Normal Power Mode"),
                        ValueCanWrap = true
                    };
                    properties.Add(property);
                }
                // BSSIDs are joined one per line. A null or empty list still adds the row, with a
                // null Value.
                if (metaData.FrameType == 329168u)
                {
                    ContextualPacketProperty property = new ContextualPacketProperty
                    {
                        Name = "BSSIDS",
                        Value = ((metaData.BSSIDList == null || metaData.BSSIDList.Count <= 0) ? null : string.Join("\n", metaData.BSSIDList))
                    };
                    property.ValueCanWrap = true;
                    properties.Add(property);
                }
                // A zero length counts as absent, so no LENGTH row is added.
                if (metaData.PACKET_LEN != 0)
                {
                    ContextualPacketProperty property = new ContextualPacketProperty
                    {
                        Name = "LENGTH",
                        Value = metaData.PACKET_LEN.ToString()
                    };
                    properties.Add(property);
                }
                // The exact comparison with 0.0 skips zero durations. The double is concatenated
                // using the current culture, not the culture parameter, so 44.5 may appear as
                // "44,5 microseconds".
                if (metaData.DurationMicroseconds != 0.0)
                {
                    ContextualPacketProperty property = new ContextualPacketProperty
                    {
                        Name = "DURATION",
                        Value = metaData.DurationMicroseconds + " microseconds"
                    };
                    properties.Add(property);
                }
                // ToString on the nullable gives the underlying number's text, for example "7".
                if (metaData.MCS_INDEX.HasValue)
                {
                    ContextualPacketProperty property = new ContextualPacketProperty
                    {
                        Name = "MCS INDEX",
                        Value = metaData.MCS_INDEX.ToString()
                    };
                    properties.Add(property);
                }
                // A null address skips the row; otherwise the address type's own ToString supplies
                // the text.
                if (metaData.tx_address != null)
                {
                    ContextualPacketProperty property = new ContextualPacketProperty
                    {
                        Name = "TRANSMITTER",
                        Value = metaData.tx_address.ToString()
                    };
                    properties.Add(property);
                }
                if (metaData.rx_address != null)
                {
                    ContextualPacketProperty property = new ContextualPacketProperty
                    {
                        Name = "RECEIVER",
                        Value = metaData.rx_address.ToString()
                    };
                    properties.Add(property);
                }
                // The "{0:0.#}" format keeps at most one decimal and drops a trailing zero. For
                // example, 54.0 gives "54 Mbps" and 866.666 gives "866.7 Mbps".
                ContextualPacketProperty rateProperty = new ContextualPacketProperty();
                rateProperty.Name = "RATE";
                rateProperty.Value = string.Format("{0:0.#}", metaData.PhyRate) + " Mbps";
                properties.Add(rateProperty);
                ContextualPacketProperty signalProperty = new ContextualPacketProperty();
                signalProperty.Name = "SIGNAL STRENGTH";
                // RSSI is inserted unchanged, so a value of -62 gives "-62 dBm".
                signalProperty.Value = $"{metaData.RSSI} dBm";
                properties.Add(signalProperty);
            }
            return properties;
        }

        /// <summary>
        /// Throws NotSupportedException, so any binding that uses this converter must be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
