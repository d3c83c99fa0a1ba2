/*
 * Decodes the bodies of 802.11 information elements into device details: HT capabilities,
 * supported-rate sets, RSN-style security suites and a one-byte channel utilization value. Each
 * Parse method checks the element length, reads the body through Bytes() and writes into the
 * details object. The two security parsers share the offset-walking helpers and differ only in
 * where the suite layout starts, offset 0 or 4. Security flags are ORed into the SecurityInfo
 * returned by GetSecurityInfo, so they build up across elements. Several methods replace PhyTypes
 * outright, so whichever of them runs last sets the final value.
 */
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.WiFi.Core.Services
{
    public static partial class IEParser
    {
        private static void ParseHighThroughputElement(IBssidDetails bd, InformationElement ie)
        {
            // Only the 26-byte HT Capabilities body is read; any other length leaves the device
            // details unchanged.
            if (ie.Length != 26)
                return;

            // PhyTypes is replaced, not combined, so a later parser that also writes it decides
            // the final value.
            bd.PhyTypes = PhyTypes.dot11_phy_type_ht;

            // Only the low two bits of the first capability byte are used. Bit 0 feeds LDPC
            // support and bit 1 feeds 40 support, so 0x03 sets both and 0x02 sets only the second.
            byte htCapabilitesInfo = ie.Bytes()[0];

            bd.ChannelInfo.UpdateBetterLdpcSupport((htCapabilitesInfo & 1) > 0);
            bd.ChannelInfo.UpdateBetter40Support((htCapabilitesInfo & 2) > 0);
        }

        private static void ParseRateSet(IBaseDeviceDetails devDetails, InformationElement infoElement)
        {
            byte[] infbytes = infoElement.Bytes();

            for (int i = 0; i < infbytes.Length; ++i)
            {
                byte infByte = infbytes[i];

                // Bit 7 flags a basic rate and bits 0–6 hold the rate in 500 kbit/s units. For
                // example, 0x82 gives a basic rate of 1.0 and 0x6C gives a non-basic 54.0.
                bool basicRate = (infByte & 128) > 0;
                double netRate = (infByte & 127) / 2.0;

                // The Contains check keeps BasicRates free of duplicates when a rate repeats or
                // the method runs again.
                if (basicRate && !devDetails.BasicRates.Contains(netRate))
                {
                    devDetails.BasicRates.Add(netRate);
                }

                // MaxRate only grows, so it holds the highest rate seen across all calls, not just
                // in this element.
                devDetails.MaxRate = Math.Max(devDetails.MaxRate, netRate);

                // Any rate below 6 or exactly 11 marks the device as HRDSSS, as 5.5 would. Rates
                // of 6.0 or 54.0 leave PhyTypes untouched.
                if (netRate < 6.0 || netRate == 11.0)
                {
                    devDetails.PhyTypes = PhyTypes.DOT11_PHY_TYPE_HRDSSS;
                }
            }
        }

        private static void ParseWpaElement(IBaseDeviceDetails devDetails, InformationElement infoElement)
        {
            AuthenticationKeyManagementTypes akm;
            SecurityInfo securityInfo;

            if (infoElement.Length < 8)
                return;

            byte[] infoBytes = infoElement.Bytes();

            // Both the MFP bit and the AKM list are read with the layout starting at offset 0,
            // unlike ParseRsnInformation, which starts at offset 4.
            devDetails.SupportsManagementFrameProtection = HasCipherSuiteFlags(infoBytes, 0);

            akm = ParseRsnKeyManagementTypes(infoBytes, 0);

            // The fast-transition flag is true only when at least one of the four Ft
            // key-management bits was found.
            devDetails.SupportsFastTransition = HasKnownKeyManagement(akm);

            securityInfo = GetSecurityInfo(devDetails);
            // Flags are ORed in and never cleared here, so results from several elements add up.
            securityInfo.KeyManagementTypes |= akm;

            // In this parser, 802.1X and PSK map to the Wpa2 variants, while SuiteB192 and Sae map
            // to Wpa3.
            if ((akm & (AuthenticationKeyManagementTypes.Dot1x | AuthenticationKeyManagementTypes.FtDot1x)) > 0)
            {
                securityInfo.AuthenticationTypes |= AuthenticationTypes.Wpa2Enterprise;
            }

            if ((akm & (AuthenticationKeyManagementTypes.Psk | AuthenticationKeyManagementTypes.FtPsk)) > 0)
            {
                securityInfo.AuthenticationTypes |= AuthenticationTypes.Wpa2Personal;
            }

            if ((akm & AuthenticationKeyManagementTypes.SuiteB192) > 0)
            {
                securityInfo.AuthenticationTypes |= AuthenticationTypes.Wpa3Enterprise;
            }

            if ((akm & AuthenticationKeyManagementTypes.Sae) > 0)
            {
                securityInfo.AuthenticationTypes |= AuthenticationTypes.Wpa3Personal;
            }
        }

        private static bool HasKnownKeyManagement(AuthenticationKeyManagementTypes type)
        {
            return ((type & AuthenticationKeyManagementTypes.FtPsk) > 0 ||
                   (type & AuthenticationKeyManagementTypes.FtSae) > 0 ||
                   (type & AuthenticationKeyManagementTypes.FtDot1x) > 0 ||
                   (type & AuthenticationKeyManagementTypes.FtDot1xSha384) > 0);
        }

        private static void ParseRsnInformation(IBssidDetails devDetails, InformationElement infoElement)
        {
            AuthenticationKeyManagementTypes akm;
            SecurityInfo securityInfo;

            if (infoElement.Length < 12)
                return;

            byte[] infoBytes = infoElement.Bytes();

            securityInfo = GetSecurityInfo(devDetails);

            // If byte 3 is not 1, parsing stops, though GetSecurityInfo has already been called by
            // then.
            if (infoBytes[3] != 1)
                return;

            // The same AKM flags map to the Wpa variants here, not Wpa2, while SuiteB192 and Sae
            // still give Wpa3.
            akm = ParseRsnKeyManagementTypes(infoBytes, 4);

            securityInfo.KeyManagementTypes |= akm;

            if ((akm & (AuthenticationKeyManagementTypes.Dot1x | AuthenticationKeyManagementTypes.FtDot1x)) > 0)
            {
                securityInfo.AuthenticationTypes |= AuthenticationTypes.WpaEnterprise;
            }

            if ((akm & (AuthenticationKeyManagementTypes.Psk | AuthenticationKeyManagementTypes.FtPsk)) > 0)
            {
                securityInfo.AuthenticationTypes |= AuthenticationTypes.WpaPersonal;
            }

            if ((akm & AuthenticationKeyManagementTypes.SuiteB192) > 0)
            {
                securityInfo.AuthenticationTypes |= AuthenticationTypes.Wpa3Enterprise;
            }

            if ((akm & AuthenticationKeyManagementTypes.Sae) > 0)
            {
                securityInfo.AuthenticationTypes |= AuthenticationTypes.Wpa3Personal;
            }
        }

        // Gets the RSN capabilities bit of a packet. Can be used to check Management Frame
        // Protection Capability.
        private static bool HasCipherSuiteFlags(byte[] bytes, int index)
        {
            int pairWise = 0;
            int akmcount = 0;
            int rsncapabilities = 0;

            // Skips a 2-byte version and a 4-byte group cipher suite to reach the pairwise suite
            // count.
            index += 6;

            // Counts are 16-bit little-endian, and each suite takes 4 bytes.
            pairWise = (int) (bytes[index] + (bytes[index + 1] << 8));
            index += 2; // PairWiseCipherSuiteCount Field
            index += 4 * pairWise;

            // Each guard requires two bytes left for the next 16-bit field and returns false
            // instead of reading past the end.
            if (index > bytes.Length - 2)
                return false;

            akmcount = (int) (bytes[index] + (bytes[index + 1] << 8));
            index += 2; // AKM Count Field
            index += 4 * akmcount;

            if (index > bytes.Length - 2)
                return false;

            rsncapabilities = (int) (bytes[index] + (bytes[index + 1] << 8));

            // Example: with one pairwise suite and one AKM suite from index 0, the capabilities
            // sit at bytes 18–19. A value of 0x0080 returns true, while 0x0000 or 0x0040 returns
            // false.
            return (rsncapabilities & 128) == 128;
        }

        private static AuthenticationKeyManagementTypes ParseRsnKeyManagementTypes(byte[] bytes, int index)
        {
            AuthenticationKeyManagementTypes akm = AuthenticationKeyManagementTypes.None;
            int pairWise;
            int akmcount;
            byte akmType;

            // The first count is read without a prior bounds check. If the body is too short, the
            // catch below logs the error and the flags gathered so far are returned.
            try
            {
                index += 6;
                pairWise = bytes[index] + (bytes[index + 1] << 8);
                index += 2;
                index += pairWise * 4;

                if (index > bytes.Length - 2)
                    return akm;

                akmcount = bytes[index] + (bytes[index + 1] << 8);
                index += 2;

                for (int i = 0; i < akmcount; ++i)
                {
                    // Each AKM suite is 4 bytes: the 3-byte OUI is skipped without being checked,
                    // then the type byte is read. The loop breaks when the body ends before the
                    // stated count, keeping the types already read.
                    index += 3;
                    if (index >= bytes.Length)
                    {
                        break;
                    }

                    akmType = bytes[index];
                    index++;

                    // Type values not listed here leave akm unchanged.
                    switch (akmType)
                    {
                        case 0x01:
                            akm |= AuthenticationKeyManagementTypes.Dot1x;
                            break;

                        case 0x02:
                            akm |= AuthenticationKeyManagementTypes.Psk;
                            break;

                        case 0x03:
                            akm |= AuthenticationKeyManagementTypes.FtDot1x;
                            break;

                        case 0x04:
                            akm |= AuthenticationKeyManagementTypes.FtPsk;
                            break;

                        case 0x08:
                            akm |= AuthenticationKeyManagementTypes.Sae;
                            break;

                        case 0x09:
                            akm |= AuthenticationKeyManagementTypes.FtSae;
                            break;

                        case 0x0C:
                            akm |= AuthenticationKeyManagementTypes.SuiteB192;
                            break;

                        case 0x0D:
                            akm |= AuthenticationKeyManagementTypes.FtDot1xSha384;
                            break;
                    }
                }
            }
            catch (IndexOutOfRangeException e)
            {
                // After logging, control falls through, and akm holds whatever flags were set
                // before the exception.
                RalnoVan.WiFi.Core.Shared.ContextualLogger.LogInfo("Index out of range exception when trying to parse RSN information element.\n{0}", e);
            }

            return akm;
        }

        private static void ParseChannelInformation(IBssidDetails bssid, InformationElement ie)
        {
            if (ie.Length != 1)
                return;

            ChannelInfo channelInfo = bssid.ChannelInfo;

            byte utilization = ie.Bytes()[0];

            channelInfo.UpdateBetterChannelUtilization(utilization);

            // The test reads the stored utilization after the update, which may differ from the
            // byte just read.
            if (bssid.ChannelInfo.ChannelUtilization >= 14)
            {
                bssid.PhyTypes = PhyTypes.DOT11_PHY_TYPE_DSSS;
            }
        }

        /// <summary>
        /// Returns true when every byte is zero, and also for an empty sequence.
        /// </summary>
        private static bool AllBytesSatisfy(IEnumerable<byte> bytes)
        {
            return bytes.All(b => b == 0);
        }
    }
}
