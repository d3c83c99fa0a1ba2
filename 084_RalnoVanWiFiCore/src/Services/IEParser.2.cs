/*
 * Turns raw information element bytes into a list of InformationElement objects through
 * ParseInformationElements, then either hands each element to a handler on a details object or
 * pulls single values out of the list. ParseClientInformationElements first passes every
 * recognised element to the client object, and only after the loop derives and stores a minimum
 * channel width from the whole list. GetPacketSsid and GetPacketBssidMacList are standalone
 * lookups that return null rather than empty results. BuildTaxonomySignature makes one pass over a
 * parsed list, writing element ids while saving capability values, and then appends those values
 * as named hex fields.
 */
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RalnoVan.WiFi.Core.Services
{
    public static partial class IEParser
    {
        #region client details IE
        /// <summary>
        /// Null arguments, or a buffer that ParseInformationElements cannot turn into a list,
        /// return without touching clientDetails. Elements are handled in list order, and ids with
        /// no case are skipped.
        /// </summary>
        public static void ParseClientInformationElements(IClientDetails clientDetails, byte[] informationElementBytes, bool isProbe, ChannelBand band)
        {
            if (clientDetails == null || informationElementBytes == null)
                return;

            List<InformationElement> informationElements = ParseInformationElements(informationElementBytes);

            if (informationElements == null)
                return;

            foreach (InformationElement ie in informationElements)
            {
                InformationElementId id = ie.GetInformationElementId();

                switch (id)
                {
                    case InformationElementId.ExtendedSupportedRatesAndBssMembershipSelector:
                        clientDetails.PerformParseExtendedSupportedRatesAndBssMembershipSelector(ie);
                        break;

                    case InformationElementId.SupportedRatesAndBssMembershipSelector:
                        clientDetails.PerformParseSupportedRatesAndBssMembershipSelector(ie);
                        break;

                    case InformationElementId.Ssid:
                        // The bytes are decoded as ASCII and trailing NUL padding is trimmed, so
                        // the bytes 'a','b',0,0 give "ab". Probe SSIDs and SSIDs from other frames
                        // go to separate setters.
                        string ssid = Encoding.ASCII.GetString(ie.GetData()).TrimEnd('\0');
                        if (isProbe)
                            clientDetails.PerformSetSsidForClientProbe(ssid);
                        else
                            clientDetails.PerformSetSsidForClient(ssid);
                        break;

                    case InformationElementId.HtCapabilities:
                        clientDetails.PerformParseHtCapabilities(ie);
                        break;

                    case InformationElementId.HtInformation:
                        clientDetails.PerformParseHtInformation(ie);
                        break;

                    case InformationElementId.ExtendedCapabilities:
                        ParseBitFlagElement(clientDetails, ie);
                        break;

                    case InformationElementId.VhtCapabilities:
                        ParseBandCapabilityElement(clientDetails, ie, band);
                        break;

                    // The length test runs before the first byte is read, so an empty vendor
                    // element cannot throw here. Vendor elements that fail either test fall
                    // through to default and are ignored.
                    case InformationElementId.VendorSpecificIE when ie.GetData().Length > 0 && ie.GetData()[0] == WiFiConstants.IEEE_802_11_ADD_TS_VENDOR_NEW_SPECIFIC_DATA_TYPE:
                        clientDetails.PerformParseIEEE80211AddTsVendorSpecificIE(ie);
                        break;

                    default:
                        continue;

                }
            }

            // The width is computed from the full parsed list, not from one element. Non-probe
            // frames store it in the general slot. Probes store it per band, and any band other
            // than _24GHz goes to the 5 GHz slot.
            if (!isProbe)
            {
                clientDetails.PerformSetMinimumChannelWidth(clientDetails.DetermineMinimumChannelWidthSupportByClient(informationElements));
                return;
            }

            switch (band)
            {
                case ChannelBand._24GHz:
                    clientDetails.PerformSetMinimumChannelWidth24GHz(clientDetails.DetermineMinimumChannelWidthSupportByClient(informationElements));
                    break;

                default:
                    clientDetails.PerformSetMinimumChannelWidth5GHz(clientDetails.DetermineMinimumChannelWidthSupportByClient(informationElements));
                    break;
            }
        }
        #endregion

        #region static utill
        /// <summary>
        /// Returns the text of the first SSID element. It returns null if the input is null or
        /// unparseable, if there is no SSID element, or if the SSID is empty after trailing NULs
        /// are trimmed.
        /// </summary>
        public static string GetPacketSsid(byte[] informationElementBytes)
        {
            if (informationElementBytes == null)
                return null;

            List<InformationElement> informationElements = ParseInformationElements(informationElementBytes);

            if (informationElements == null)
                return null;

            InformationElement informationElement = informationElements.FirstOrDefault(infoElement => infoElement.GetInformationElementId() == InformationElementId.Ssid);

            if (informationElement == null)
                return null;

            string ssid = Encoding.ASCII.GetString(informationElement.GetData()).TrimEnd('\0');

            if (ssid != string.Empty)
                return ssid;

            return null;
        }

        /// <summary>
        /// Keeps IeeeStandardsVendorSpecific elements from any of the three listed vendors and
        /// reads a MAC address from offset 0 of each element's data. There is one entry per
        /// matching element, in element order, with no de-duplication. It returns null instead of
        /// an empty list when nothing matches.
        /// </summary>
        public static List<IMacAddress> GetPacketBssidMacList(byte[] informationElementBytes)
        {
            if (informationElementBytes == null)
                return null;

            List<InformationElement> informationElements = ParseInformationElements(informationElementBytes);

            if (informationElements != null)
            {
                informationElements = informationElements.FindAll(infoElement =>
                {
                    return infoElement.GetInformationElementId() == InformationElementId.IeeeStandardsVendorSpecific
                       && (infoElement.GetIeeeVendor() == InformationElementId.VendorCiscoRalnoVanOui
                        || infoElement.GetIeeeVendor() == InformationElementId.VendorMicrosoftOui
                        || infoElement.GetIeeeVendor() == InformationElementId.VendorSonosOui);
                });
            }

            if (informationElements == null || informationElements.Count == 0)
                return null;

            List<IMacAddress> bssidMacList = new List<IMacAddress>();

            foreach (InformationElement infoElement in informationElements)
            {
                bssidMacList.Add(new ByteArrayToMacAddress(infoElement.GetData(), 0));
            }

            return bssidMacList;
        }

        #region taxonomy data
        /// <summary>
        /// Writes the element ids as a comma-separated list in arrival order, skipping extended
        /// supported rates and TIM elements. A vendor element whose data is longer than four bytes
        /// also gets its OUI and type, so data starting 01 02 03 04 05 adds "(010203,4)". If an id
        /// repeats, the value saved last wins.
        /// </summary>
        public static string BuildTaxonomySignature(IBaseDeviceDetails deviceDetails, List<InformationElement> informationElements)
        {
            ushort txPower = 0;
            byte[] extCapData = new byte[0];

            byte htAgg = 0; // set as 0 as a default
            uint htMcsSet = 0, vhtRxMcs = 0, vhtTxMcs = 0;

            StringBuilder signature = new StringBuilder();

            // A known element too short for its fixed offsets throws. ReadUIntAtOffset throws
            // ArgumentOutOfRangeException and direct indexing throws IndexOutOfRangeException.
            // Both are caught, and the method returns an empty string rather than a partial
            // signature.
            try
            {
                foreach (InformationElement informationElement in informationElements)
                {
                    byte[] data = informationElement.GetData();
                    InformationElementId id = informationElement.GetInformationElementId();

                    if (id == InformationElementId.ExtendedSupportedRatesAndBssMembershipSelector)
                        continue;

                    if (id == InformationElementId.TrafficIndicationMap)
                        continue;

                    if (signature.Length > 0)
                        signature.Append(",");

                    signature.Append((int)id);

                    // This check comes before the switch, and its continue skips the switch. A
                    // vendor element with four or fewer data bytes adds only its id.
                    if (id == InformationElementId.VendorSpecificIE && data.Length > 4)
                    {
                        uint vendorOui = ((uint)data[0] << 16) + ((uint)data[1] << 8) + data[2];
                        byte vendorType = data[3];

                        signature.AppendFormat("({0:x6},{1})", vendorOui, vendorType);
                        continue;
                    }

                    switch (id)
                    {
                        case InformationElementId.HtCapabilities:
                            {
                                // The byte at offset 2 is the aggregation value. The four bytes at
                                // offsets 3 to 6 are read little-endian into htmcs, so a
                                // capability element needs at least 7 data bytes.
                                htAgg = data[2];
                                htMcsSet = ReadUIntAtOffset(data, 3, 4);
                            }
                            break;

                        case InformationElementId.ExtendedCapabilities:
                            {
                                extCapData = data;
                            }
                            break;

                        case InformationElementId.VhtCapabilities:
                            {
                                // Reads two little-endian 32-bit values at offsets 4 and 8, so 12
                                // data bytes are needed.
                                vhtRxMcs = ReadUIntAtOffset(data, 4, 4);
                                vhtTxMcs = ReadUIntAtOffset(data, 8, 4);
                            }
                            break;

                        case InformationElementId.PowerCapabilities:
                            {
                                // The two bytes are combined high byte first, so 05 14 gives
                                // 0x0514.
                                txPower = (ushort)((data[0] << 8) + data[1]);
                            }
                            break;
                    }
                }
            }
            catch (IndexOutOfRangeException)
            {
                return string.Empty;
            }
            catch (ArgumentOutOfRangeException)
            {
                return string.Empty;
            }

            // Each field is appended only when it is nonzero, always in this fixed order. htcap
            // and vhtcap come from deviceDetails rather than from the element list, so they
            // reflect whatever that object holds at call time.
            if (deviceDetails.GetHtCapabilitiesInfo() > 0)
                signature.AppendFormat(",htcap:{0:x4}", deviceDetails.GetHtCapabilitiesInfo());
            if (htAgg > 0)
                signature.AppendFormat(",htagg:{0:x2}", htAgg);
            if (htMcsSet > 0)
                signature.AppendFormat(",htmcs:{0:x8}", htMcsSet);
            if (deviceDetails.GetVhtCapabilitiesInfo() > 0)
                signature.AppendFormat(",vhtcap:{0:x8}", deviceDetails.GetVhtCapabilitiesInfo());
            if (vhtRxMcs > 0)
                signature.AppendFormat(",vhtrxmcs:{0:x8}", vhtRxMcs);
            if (vhtTxMcs > 0)
                signature.AppendFormat(",vhttxmcs:{0:x8}", vhtTxMcs);
            if (txPower > 0)
                signature.AppendFormat(",txpow:{0:x4}", txPower);

            // The saved extended capabilities bytes are written as two lowercase hex digits each,
            // in order, so 04 00 08 gives ",extcap:040008". An empty or absent element adds
            // nothing.
            int extCapIndex = 0;
            if (extCapData.Length > 0)
            {
                signature.Append(",extcap:");
                while (extCapIndex < extCapData.Length)
                {
                    byte capData = extCapData[extCapIndex];
                    signature.AppendFormat("{0:x2}", capData);

                    extCapIndex++;
                }
            }

            return signature.ToString();
        }


        #endregion

        #region helper function
        /// <summary>
        /// In little-endian mode, byte i ends up at bits 8*i. In big-endian mode the bytes are
        /// taken from the end of the span backwards, so 34 12 read as two bytes gives 0x1234
        /// little-endian and 0x3412 big-endian.
        /// </summary>
        private static uint ReadUIntAtOffset(byte[] data, int startIndex, int length, bool littleEndian = true)
        {
            int end = length - 1;

            // The bounds check runs before the size check, so a too-long length on a short array
            // throws ArgumentOutOfRangeException first.
            if ((data.Length) < (startIndex + length))
                throw new ArgumentOutOfRangeException("startIndex", "Data array is too small to read a " + length + 
                    "-byte value at offset " + startIndex + ".");

            // A uint holds at most four bytes. Any longer value would shift bits beyond 32 and
            // lose them.
            if (length > 4)
                throw new OverflowException("Reading " + length + "-byte value will cause an overflow.");

            uint value = 0;
            for (int i = 0; i < length; ++i)
            {
                int index = startIndex + (littleEndian ? i : end - i);
                value += ((uint)data[index]) << (8 * i);
            }

            return value;
        }

        /// <summary>
        /// When AllBytesSatisfy accepts the data, the SSID is stored as ASCII text with trailing
        /// NULs trimmed. Otherwise each byte is written as two uppercase hex digits, so 00 FF
        /// becomes "00FF".
        /// </summary>
        private static void SetBssidTextFromElement(IBssidDetails bssidDetails, InformationElement informationElement)
        {
            if (AllBytesSatisfy(informationElement.GetData()))
            {
                bssidDetails.PerformSetSsid(Encoding.ASCII.GetString(informationElement.GetData()).TrimEnd('\0'));
                return;
            }

            string hexText = string.Concat(informationElement.GetData().Select(value => value.ToString("X2"))).TrimEnd('\0');

            bssidDetails.PerformSetSsid(hexText);
        }

        #endregion
        #endregion
    }
}
