/*
 * Decodes 802.11 information elements into BSSID and device detail objects, writing results
 * straight onto the interface instance passed in. The multiple-BSSID routine walks the subelement
 * profiles in one element, derives a MAC address for each profile from the transmitting BSSID, and
 * gives each profile its own elements plus matching elements from the parent list. The other
 * routines each check the element length first and then fill in capability, load, rate or PHY
 * fields. A length that doesn't match leaves the details untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Helpers;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFi.Core.Services
{
    public static partial class IEParser
    {
        private static void ParseNonTransmittedBssids(IBssidDetails bssidDetails, List<InformationElement> informationElements)
        {
            InformationElement multipleBssidElement = informationElements.FirstOrDefault(InformationElementFilters.Default.IsElementId76);
            // A missing or empty element returns early, so NonTransmittedBssidInfoList keeps
            // whatever value it already had.
            if (multipleBssidElement == null || multipleBssidElement.Length == 0)
                return;

            byte[] data = multipleBssidElement.Data;
            var nonTransmittedBssids = new List<NonTransmittedBssidInfo>();
            int index = 1;
            byte maxBssidIndicator = data[0];
            // The first data byte is the exponent of the BSSID group size: an indicator of 2 gives
            // a group of 4 addresses.
            double maxBssidCount = Math.Pow(2.0, maxBssidIndicator);

            while (index < multipleBssidElement.Length)
            {
                var filter = new ElementFilter();

                // Skip the subelement id, then read the profile length.
                index++;
                if (index >= data.Length)
                    break;
                byte length = data[index++];
                // A profile that runs past the end of the data stops the loop, but profiles parsed
                // before it are still stored.
                if (length > data.Length - index)
                    break;
                byte[] profileData = new byte[length];
                Buffer.BlockCopy(data, index, profileData, 0, length);
                List<InformationElement> profileElements = profileData.ParseInformationElements();

                InformationElement bssidIndexElement = profileElements?.FirstOrDefault(InformationElementFilters.Default.IsElementId106);
                // Profiles with no matching index element are skipped whole, because no address
                // can be derived for them.
                if (bssidIndexElement == null || bssidIndexElement.Length == 0)
                {
                    index += length;
                    continue;
                }

                byte bssidIndex = bssidIndexElement.Data[0];
                byte[] transmittedBssidBytes = bssidDetails.Bssid.GetAddressBytes();
                byte[] bssidBytes = new byte[6];
                // Only the last byte is recomputed, so the index never carries into byte 4.
                Buffer.BlockCopy(transmittedBssidBytes, 0, bssidBytes, 0, 5);
                byte transmitBssidLast = transmittedBssidBytes[5];
                // The index is added modulo the group size within the last byte's group. With last
                // byte 0x13, group 4 and index 2: base 0x10, (3 + 2) % 4 = 1, giving 0x11.
                bssidBytes[5] = (byte)(transmitBssidLast - transmitBssidLast % maxBssidCount + (transmitBssidLast % maxBssidCount + bssidIndex) % maxBssidCount);
                var nonTransmittedBssid = new MacAddress(bssidBytes);

                // These lists collect IDs from the profile's own elements before any parent
                // elements are considered.
                filter.AllowedElementIds = profileElements
                    .Where(InformationElementFilters.Default.IsElementId82Checked)
                    .Select(InformationElementFilters.Default.GetElementId)
                    .ToList();
                filter.AllowedExtensionIds = profileElements
                    .Where(InformationElementFilters.Default.IsElementId82)
                    .Select(InformationElementFilters.Default.GetExtensionId)
                    .ToList();

                InformationElement nonInheritanceElement = profileElements?.FirstOrDefault(InformationElementFilters.Default.IsExtensionId35OrNonExtended);
                if (nonInheritanceElement != null && nonInheritanceElement.Length > 0)
                {
                    byte[] nonInheritanceData = nonInheritanceElement.Data;
                    // Data starts at 1 so that the first byte of the extension element is passed
                    // over. After it come an element-ID count and its IDs, then an extension-ID
                    // count and its IDs.
                    int dataIndex = 1;
                    int elementCount = dataIndex < nonInheritanceData.Length ? nonInheritanceData[dataIndex++] : 0;
                    // Both loops also stop at the end of the data, so a count larger than the
                    // bytes that remain cannot read out of range.
                    for (; elementCount > 0 && dataIndex < nonInheritanceData.Length; elementCount--)
                    {
                        filter.AllowedElementIds.Add((InformationElementId)nonInheritanceData[dataIndex++]);
                    }

                    if (dataIndex < nonInheritanceData.Length)
                    {
                        for (int extensionCount = nonInheritanceData[dataIndex++]; extensionCount > 0 && dataIndex < nonInheritanceData.Length; extensionCount--)
                        {
                            filter.AllowedExtensionIds.Add((InformationElementExtensionId)nonInheritanceData[dataIndex++]);
                        }
                    }
                }

                // Parent elements that match the filter are appended after the profile's own
                // elements, element-ID matches first and extension-ID matches second.
                List<InformationElement> inheritedElements = informationElements.Where(filter.MatchesElementId).ToList();
                List<InformationElement> inheritedExtensionElements = informationElements.Where(filter.MatchesExtensionId).ToList();
                profileElements.AddRange(inheritedElements);
                profileElements.AddRange(inheritedExtensionElements);

                var nonTransmittedBssidInfo = new NonTransmittedBssidInfo();
                nonTransmittedBssidInfo.NonTransmittedBssid = nonTransmittedBssid;
                nonTransmittedBssidInfo.InformationElements = profileElements;
                nonTransmittedBssids.Add(nonTransmittedBssidInfo);

                index += length;
            }

            bssidDetails.NonTransmittedBssidInfoList = nonTransmittedBssids;
        }

        private static void ParseHtCapabilities(IBaseDeviceDetails deviceDetails, InformationElement infoElement)
        {
            // Any other length is ignored, and the 802.11n PHY type is then not added either.
            if (infoElement.Length != 26)
                return;

            deviceDetails.AddPhyType(PhyTypes.Dot11n);

            uint? spatialStreams = null;
            byte[] infoElementData = infoElement.Data;
            uint streamIndex = 0;
            // The first two bytes form a little-endian HT capabilities value.
            deviceDetails.Capabilities.HtCapabilitiesInfo = (ushort)(infoElementData[1] << 8 | infoElementData[0]);

            // Each non-empty MCS set byte stands for one more spatial stream.
            for (; streamIndex < 4; streamIndex++)
            {
                // A zero byte placed before a non-zero one doesn't lower the count. Bytes 0xFF,
                // 0xFF, 0, 0 give 2 streams.
                if (infoElementData[3 + (int)streamIndex] > 0)
                    spatialStreams = streamIndex + 1;
            }
            deviceDetails.MaxSpatialStreams = Utils.GetNullableMax<uint>(deviceDetails.MaxSpatialStreams, spatialStreams);

            uint? maxMcsIndex = null;
            for (int bit = 0; bit < 8; bit++)
            {
                // Only the first MCS byte is checked, and the result is its highest set bit. 0xFF
                // gives 7, 0x01 gives 0, and zero leaves the value null.
                if (infoElementData[3] >> bit > 0)
                    maxMcsIndex = (uint)bit;
            }
            deviceDetails.MaxMcsIndex = Utils.GetNullableMax<uint>(deviceDetails.MaxMcsIndex, maxMcsIndex);
        }

        private static void ParseExtendedCapabilities(IBaseDeviceDetails deviceDetails, InformationElement infoElement)
        {
            if (infoElement.Length != 11)
                return;

            // Only the first 8 of the 11 bytes are read, in host byte order.
            deviceDetails.Capabilities.ExtendedCapabilities = BitConverter.ToUInt64(infoElement.Data, 0);
            deviceDetails.ExtendedCapabilitySupported = ((long)deviceDetails.Capabilities.ExtendedCapabilities & ConstantDecoder.fpr(0)) != 0;
        }

        private static void ParseBssLoad(IBssidDetails bssidDetails, InformationElement infoElement)
        {
            if (infoElement.Length != 5)
                return;

            byte[] infoElementData = infoElement.Data;
            // The station count is little-endian: bytes 0x05, 0x01 give 261. Bytes 3 and 4 are not
            // read.
            bssidDetails.StationCount = (infoElementData[1] << 8) + infoElementData[0];
            bssidDetails.BssLoad.ChannelUtilization = infoElementData[2] / ConstantDecoder.fpt(7);
        }

        private static void ParseQosInfo(IBssidDetails bssidDetails, InformationElement infoElement)
        {
            if (infoElement.Length < 6)
                return;

            // The first two bytes are read as ASCII only when the element has at least 6 bytes.
            bssidDetails.CountryCode = Encoding.ASCII.GetString(infoElement.Data, 0, 2);
        }

        private static void ParseSupportedRates(IBssidDetails bssidDetails, InformationElement infoElement)
        {
            // The PHY type is added whatever rates the element lists, even when it is empty.
            bssidDetails.AddPhyType(PhyTypes.Dot11g);

            byte[] infoElementData = infoElement.Data;
            // The high bit marks a basic rate and is dropped, so 0x6C and 0xEC both give 54 Mbit/s.
            // BSS membership selector values (122-127 once the high bit is dropped) are skipped.
            for (int index = 0; index < infoElementData.Length; index++)
            {
                int rateValue = infoElementData[index] & 0x7F;
                if (rateValue >= 122)
                    continue;
                // Rates are given in units of 500 kbit/s.
                double rate = rateValue / 2.0;
                // MaxRate only increases, so across several rate elements it keeps the highest
                // rate. 0x0C gives 6 Mbit/s.
                bssidDetails.MaxRate = Math.Max(bssidDetails.MaxRate, rate);
            }
        }
    }
}
