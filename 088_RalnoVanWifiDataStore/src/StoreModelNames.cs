using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using RalnoVan.Local.Wifi;
using RalnoVan.Model.Interface;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WifiDataStore
{
    /// <summary>
    /// <see cref="WifiSqlStore"/> was written against older names of the Wi-Fi model and the store
    /// connection; these members join each older name to the member that holds the value now.
    /// </summary>
    internal static class StoreModelNames
    {
        extension(ChanalyzerAccessPoint accessPoint)
        {
            internal IRawNetworkData Value => accessPoint.ItsRawNetworkData;
        }

        extension(IRawNetworkData data)
        {
            internal IMacAddress Bssid => data.ItsBssid;
            internal string Ssid => data.ItsSsid;
            internal string Security => data.ItsSecurityString;
            internal PhyTypeSettings PhyTypeSettings => data.ItsPhyTypeSettings;
            internal byte[] InformationElements => data.ItsInformationElements;
            internal RalnoVan.WiFi.Enums.NetworkType NetworkType => data.ItsNetworkType;
            internal int SignalStrength => data.ItsRssi;
            internal System.DateTime CaptureTime => data.ItsTimestamp;
        }

        /// <summary>
        /// The names DatabaseUpgrade12To13 uses for the same reading.
        /// </summary>
        extension(IRawNetworkData data)
        {
            internal PhyTypeSettings phySettings => data.ItsPhyTypeSettings;
            internal IMacAddress bssid => data.ItsBssid;
            internal string ssid => data.ItsSsid;
            internal string authEncryption => data.ItsSecurityString;
        }

        extension(RawNetworkData data)
        {
            internal PhyTypeSettings phySettings
            {
                get => data.ItsPhyTypeSettings;
                set => data.ItsPhyTypeSettings = value;
            }

            internal IMacAddress bssid
            {
                get => data.ItsBssid;
                set => data.ItsBssid = value;
            }

            internal string ssid
            {
                get => data.ItsSsid;
                set => data.ItsSsid = value;
            }

            internal string authEncryption
            {
                get => data.ItsSecurityString;
                set => data.ItsSecurityString = value;
            }
        }

        extension(IMacAddress address)
        {
            /// <summary>
            /// Aliases belong to a radio, so the device hash is the radio form of the address.
            /// </summary>
            internal ulong DeviceHash => address.ItsUlongRadioValue;
            internal long ToInt64() => (long)address.ItsUlongValue;
        }

        extension(MacAddress address)
        {
            internal MacAddressType AddressType => address.ItsType;
            internal ulong ToUInt64() => address.ItsUlongValue;
        }

        extension(AliasModifiedEventArgs eventArgs)
        {
            internal ulong DeviceHash => eventArgs.ItsRadioMacUlong;
            internal string Name => eventArgs.ItsAlias;
        }

        extension(NewAliasCollectionEventArgs eventArgs)
        {
            internal Dictionary<ulong, string> DeviceAliases => eventArgs.ItsAliasCollection;
        }

        extension(IDataStoreConnection connection)
        {
            internal bool IsOpen => !connection.IsClosed;
            internal string ItsDataStorePath => connection.ItsLiveDataPath;
            internal object SyncRoot => connection.ItsQueryLock;
        }

        extension(AbstractDatabaseUpgrade upgrade)
        {
            internal void ExecuteUpgrade() => upgrade.Upgrade();

            /// <summary>
            /// The upgrades roll back their own transaction before they rethrow; one that keeps a
            /// recovery step runs it here.
            /// </summary>
            internal void RollbackUpgrade()
            {
                try
                {
                    upgrade.AttemptRecovery();
                }
                catch (System.NotSupportedException)
                {
                }
            }
        }

        /// <summary>
        /// Values of the older physical-layer settings that the current <see cref="PhyTypeSettings"/>
        /// has no member for: they live beside the settings object for as long as it does, so a row
        /// read back keeps them and compares equal to the row it came from.
        /// </summary>
        private sealed class StoredPhyValues
        {
            internal uint? MaxDataRate;
            internal uint SpatialStreams;
            internal bool ShortGuardInterval;
            internal string Standard;
            internal string Capabilities = string.Empty;
            internal List<double> Frequencies = new List<double>();
            internal List<double> RssiValues = new List<double>();
        }

        private static readonly ConditionalWeakTable<PhyTypeSettings, StoredPhyValues> StoredValues = new ConditionalWeakTable<PhyTypeSettings, StoredPhyValues>();

        extension(PhyTypeSettings settings)
        {
            private StoredPhyValues Stored => StoredValues.GetOrCreateValue(settings);

            /// <summary>
            /// The highest supported rate (Mbit/s) unless a stored value was set.
            /// </summary>
            internal uint MaxDataRate
            {
                get => settings.Stored.MaxDataRate ?? (uint)settings.ItsMaxRate;
                set => settings.Stored.MaxDataRate = value;
            }

            internal uint SpatialStreams
            {
                get => settings.Stored.SpatialStreams;
                set => settings.Stored.SpatialStreams = value;
            }

            internal bool ShortGuardInterval
            {
                get => settings.Stored.ShortGuardInterval;
                set => settings.Stored.ShortGuardInterval = value;
            }

            internal string Standard
            {
                get => settings.Stored.Standard;
                set => settings.Stored.Standard = value;
            }

            internal string Capabilities => settings.Stored.Capabilities;

            internal List<double> Frequencies
            {
                get => settings.Stored.Frequencies;
                set => settings.Stored.Frequencies = value;
            }

            internal List<double> RssiValues
            {
                get => settings.Stored.RssiValues;
                set => settings.Stored.RssiValues = value;
            }

            internal uint ChannelCenterFrequency
            {
                get => settings.OperationalFrequencyInMhz;
                set => settings.OperationalFrequencyInMhz = value;
            }

            internal RalnoVan.WiFi.Enums.ChannelWidthSupport ChannelWidth
            {
                get => settings.ItsChannelWidth;
                set => settings.ItsChannelWidth = value;
            }

            /// <summary>
            /// The supported PHY types as numbers joined by <see cref="Schema.ListSeparator"/>; the PHY
            /// type alone when none is listed.
            /// </summary>
            internal string PhyTypeList => settings.PhyTypes.Count > 0
                ? string.Join(Schema.ListSeparator.ToString(), settings.PhyTypes.Select(phyType => (int)phyType))
                : ((int)settings.PhyType).ToString(System.Globalization.CultureInfo.InvariantCulture);

            /// <summary>
            /// No decoder of information elements builds these settings, so every value comes from the
            /// stored columns (ReadPhyTypeSettings fills an empty result, its band Unknown, from them).
            /// </summary>
            internal static PhyTypeSettings FromInformationElements(byte[] informationElements) => new PhyTypeSettings { Band = RalnoVan.WiFi.Enums.ChannelBand.Unknown };
        }
    }
}
