/*
 * Splits a raw byte buffer into type-length-value information elements and turns element payloads
 * into fields on device and BSSID detail objects. ParseInformationElements produces the element
 * list. ParseDeviceElement and ParseChannelWidth each read one element's payload and write values
 * through helper accessors. PostProcessInformation2 combines values already stored on a BSSID's
 * details (a capabilities byte, channel width, rate and index) into computed authentication flags
 * and a speed. IsValidUtf8 is a standalone strict decoding check.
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
        // Length is the length field in the IE, not including the first 2 bytes (ElemDI and length)
        private static List<InformationElement> ParseInformationElements(byte[] informationElementBytes)
        {
            List<InformationElement> informationElements = new List<InformationElement>();

            // Read cursor into the buffer; it always points at the next element header or at a
            // payload start.
            var i = 0;

            // The loop stops once the cursor is within a decoded margin of the end, so a short
            // tail of trailing bytes is never read as a header.
            while (i < informationElementBytes.Length - ConstantDecoder.bxl(5))
            {
                // Each header is an id byte and a length byte, so the cursor advances by two and a
                // payload can hold at most 255 bytes.
                var informationElement = new InformationElement
                {
                    InformationElementId = (InformationElementId)informationElementBytes[i++],
                    Length = informationElementBytes[i++]
                };

                // A truncated final element ends parsing and the elements collected so far are
                // returned; e.g. in a 10-byte buffer, a header at bytes 6–7 declaring length 5
                // leaves only 2 bytes, so it is dropped.
                if (informationElementBytes.Length - i < informationElement.Length)
                    break;

                // A zero-length element still gets an empty payload array and is added to the
                // list.
                informationElement.PayloadBytes = new byte[(int)informationElement.Length];
                Buffer.BlockCopy(informationElementBytes, i, informationElement.PayloadBytes, 0,
                    informationElement.Length);
                informationElements.Add(informationElement);

                // Skipping the payload lands the cursor on the next header.
                i += informationElement.Length;
            }

            return informationElements;
        }

        private static void ResetBssidDetails(IBssidDetails bssidDetails)
        {
            oa.dae(bssidDetails);
        }

        private static void ResetBssidEntry(IBssidDetails bssidDetails)
        {
            oa.dae(bssidDetails);
        }

        /// <summary>
        /// Every exception is caught and logged, so a failure partway through leaves any earlier
        /// writes in place.
        /// </summary>
        private static void PostProcessInformation2(IBssidDetails bssidDetails)
        {
            try
            {
                // The capabilities byte is fetched once and different masked bits of it are passed
                // in each branch below.
                byte capabilities = tz.dly(ie.cos(bssidDetails));

                if ((int)nq.czk(lc.cui(bssidDetails)) != ConstantDecoder.bxl(0))
                {
                    ua.dma(ie.cos(bssidDetails), (uint)(capabilities & ConstantDecoder.bxl(7)));
                    ua.dma(ie.cos(bssidDetails), (uint)(capabilities & ConstantDecoder.bxl(11)));
                    ua.dma(ie.cos(bssidDetails), (uint)(capabilities & ConstantDecoder.bxl(19)));
                    ua.dma(ie.cos(bssidDetails), (uint)(capabilities & ConstantDecoder.bxl(37)));
                }
                else
                {
                    ua.dma(ie.cos(bssidDetails), (uint)(capabilities & ConstantDecoder.bxl(5)));
                    ua.dma(ie.cos(bssidDetails), (uint)(capabilities & ConstantDecoder.bxl(83)));
                }

                SecurityInfo securityInfo = to.dlc(bssidDetails);
                // Authentication flags are OR-ed into the existing AuthenticationTypes value, so
                // flags set earlier are kept.
                if ((ub.dmc(bssidDetails) & ConstantDecoder.bxl(19)) == 0)
                {
                    ts.dlk(securityInfo,
                        (AuthenticationTypes)((int)tr.dli(securityInfo) | ConstantDecoder.bxl(1)));
                }
                else if ((ub.dmc(bssidDetails) & ConstantDecoder.bxl(19)) == ConstantDecoder.bxl(19))
                {
                    if (!uc.dme(bssidDetails))
                    {
                        ts.dlk(securityInfo,
                            (AuthenticationTypes)((int)tr.dli(securityInfo) | ConstantDecoder.bxl(0)));
                    }
                }

                // When all bits of this mask are set, the speed is computed here and the method
                // returns early, skipping the width-based path below.
                if (((int)ud.dmg(ie.cos(bssidDetails)) & ConstantDecoder.bxl(83)) == ConstantDecoder.bxl(83))
                {
                    bool supportsLower = (ue.dmi(ie.cos(bssidDetails)) & ConstantDecoder.bxl(105)) > 0;
                    bool supportsHigher = (ue.dmi(ie.cos(bssidDetails)) & ConstantDecoder.bxl(37)) > 0;
                    double speedFactor = ConstantDecoder.fpt(10);
                    // The higher-bit check comes first, so when both bits are set its factor wins
                    // over the lower one.
                    if (supportsHigher)
                    {
                        speedFactor = ConstantDecoder.fpt(11);
                    }
                    else if (supportsLower)
                    {
                        speedFactor = ConstantDecoder.fpt(12);
                    }

                    // The speed is only written when both the rate and the index have values;
                    // otherwise the stored speed is left unchanged.
                    if (qd.deg(bssidDetails).HasValue && qi.deq(bssidDetails).HasValue)
                    {
                        td.dkg(bssidDetails, ug.dmm(qd.deg(bssidDetails).Value, qi.deq(bssidDetails).Value,
                            pu.ddo(lc.cui(bssidDetails)), speedFactor, (PhyTypes)ConstantDecoder.bxl(83)));
                    }

                    if ((int)ud.dmg(ie.cos(bssidDetails)) == ConstantDecoder.bxl(0))
                        uh.dmo(lc.cui(bssidDetails), true);
                    return;
                }

                // When both values are zero there is nothing to derive, so the method stops here.
                if (ox.dbu(ie.cos(bssidDetails)) <= 0 && oz.dby(ie.cos(bssidDetails)) <= 0u)
                    return;

                bool limited = false;
                // The 20 and 40 widths test bits of the first value, while 80, 160 and 80+80 test
                // the second value; any other width leaves limited false.
                switch (pu.ddo(lc.cui(bssidDetails)))
                {
                    case ChannelWidth.Twenty:
                        limited = (ox.dbu(ie.cos(bssidDetails)) & ConstantDecoder.bxl(83)) > 0;
                        break;
                    case ChannelWidth.Forty:
                        limited = (ox.dbu(ie.cos(bssidDetails)) & ConstantDecoder.bxl(37)) > 0;
                        break;
                    case ChannelWidth.Eighty:
                        limited = (uint)((int)oz.dby(ie.cos(bssidDetails)) & ConstantDecoder.bxl(83)) > 0u;
                        break;
                    case ChannelWidth.OneSixty:
                    case ChannelWidth.EightyPlusEighty:
                        limited = (uint)((int)oz.dby(ie.cos(bssidDetails)) & ConstantDecoder.bxl(37)) > 0u;
                        break;
                }

                // The limited factor is used when the masked bit for the current width is set,
                // otherwise the default factor.
                double limitedSpeedFactor = limited ? ConstantDecoder.fpt(13) : ConstantDecoder.fpt(11);
                if (qd.deg(bssidDetails).HasValue && qi.deq(bssidDetails).HasValue)
                {
                    td.dkg(bssidDetails, ug.dmm(qd.deg(bssidDetails).Value, qi.deq(bssidDetails).Value,
                        pu.ddo(lc.cui(bssidDetails)), limitedSpeedFactor, (PhyTypes)ConstantDecoder.bxl(19)));
                }

                if ((int)ud.dmg(ie.cos(bssidDetails)) == ConstantDecoder.bxl(0))
                    uh.dmo(lc.cui(bssidDetails), true);
            }
            catch (Exception ex)
            {
                bx.cci("Exception in IEParser::PostProcessInformation(): \n" + bt.cca(ex));
            }
        }

        /// <summary>
        /// With throwOnInvalidBytes set, GetString throws DecoderFallbackException on an invalid
        /// sequence; the decoded string itself is discarded.
        /// </summary>
        private static bool IsValidUtf8(byte[] chars)
        {
            try
            {
                new UTF8Encoding(false, true).GetString(chars);
                return true;
            }
            catch (DecoderFallbackException)
            {
                return false;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        private static void ParseDeviceElement(IBaseDeviceDetails beacon, InformationElement informationElement)
        {
            // The PhyTypes value is set before any payload checks, so it is written even when the
            // payload is rejected below.
            qa.dea(beacon, (PhyTypes)ConstantDecoder.bxl(37));

            var beaconBytes = informationElement.PayloadBytes;
            // An empty payload also returns here, because All is true for an empty sequence.
            if (beaconBytes.All(InformationElementFilters.Default.IsByteValueOne))
                return;

            // The read offset into the payload is the sum of two decoded constants.
            var currentByte = ConstantDecoder.bxl(6);
            currentByte += ConstantDecoder.bxl(12);
            var setBytes = new byte[ConstantDecoder.bxl(6)];
            // At most setBytes.Length bytes are copied; a shorter payload leaves the tail of
            // setBytes zero, and a payload ending before the offset returns.
            var count = Math.Min(ConstantDecoder.bxl(6), beaconBytes.Length - currentByte);
            if (count <= 0)
                return;

            Buffer.BlockCopy(beaconBytes, currentByte, setBytes, 0, count);

            uint? rateValue = null;
            uint? indexValue = null;
            var index = ConstantDecoder.bxl(5);
            // The scan runs from the highest byte downward and stops at the first byte whose
            // masked bits are nonzero; that byte's position sets the rate and its masked bits set
            // the index.
            while (index >= 0)
            {
                var bits = setBytes[index] & ConstantDecoder.bxl(18);
                if (bits != 0)
                {
                    rateValue = (uint)(ConstantDecoder.bxl(12) + index * ConstantDecoder.bxl(5));
                    indexValue = (uint)bits;
                    break;
                }

                index--;
            }

            // Results are combined with the existing values through GetNullableMax rather than
            // overwritten, so the values from several elements merge.
            qg.dem(beacon, Utils.GetNullableMax<uint>(qd.deg(beacon), rateValue));
            qj.des(beacon, Utils.GetNullableMax<uint>(qi.deq(beacon), indexValue));
        }

        private static void ParseChannelWidth(IBssidDetails bssidDetails, InformationElement informationElement)
        {
            // Payloads shorter than the decoded minimum are skipped, which guards the fixed
            // offsets read below.
            if (informationElement.Length < ConstantDecoder.bxl(9))
            {
                return;
            }
            var channelBytes = informationElement.PayloadBytes;

            // Byte 0 is skipped; bit 0 of byte 1 is the presence flag, and the cursor then jumps
            // past a decoded run of bytes before the width field.
            var index = 1;
            bool present = rc.dge(channelBytes[index++] & 1);
            index += ConstantDecoder.bxl(7);
            // When the flag is clear, nothing is written to the channel info.
            if (!present)
                return;

            int widthValue = channelBytes[index++] & ConstantDecoder.bxl(10);
            uint lowerCenter = channelBytes[index++];
            uint upperCenter = channelBytes[index++];
            ChannelInfo channelInfo = lc.cui(bssidDetails);
            // This call happens before the switch, so it runs even when the width value turns out
            // to be unknown.
            rv.dhq(channelInfo, true);

            switch (widthValue)
            {
                // For width values 0, 1 and 2 the lower center byte is stored as the center.
                case 0:
                    pt.ddm(channelInfo, (ChannelWidth)ConstantDecoder.bxl(1));
                    rw.dhs(channelInfo, lowerCenter);
                    return;
                case 1:
                    pt.ddm(channelInfo, (ChannelWidth)ConstantDecoder.bxl(0));
                    rw.dhs(channelInfo, lowerCenter);
                    return;
                case 2:
                    pt.ddm(channelInfo, (ChannelWidth)ConstantDecoder.bxl(5));
                    rw.dhs(channelInfo, lowerCenter);
                    return;
                case 3:
                    // Cases 3 and 4 require a nonzero upper center and a specific result from
                    // ul.dmw on the center difference; the upper center is then stored, otherwise
                    // the width and center stay untouched.
                    if (upperCenter > 0u && ul.dmw(upperCenter - lowerCenter) == ConstantDecoder.bxl(11))
                    {
                        pt.ddm(channelInfo, (ChannelWidth)ConstantDecoder.bxl(6));
                        rw.dhs(channelInfo, upperCenter);
                    }
                    return;
                case 4:
                    if (upperCenter > 0u && ul.dmw(upperCenter - lowerCenter) == ConstantDecoder.bxl(19))
                    {
                        pt.ddm(channelInfo, (ChannelWidth)ConstantDecoder.bxl(8));
                        rw.dhs(channelInfo, upperCenter);
                    }
                    return;
                default: // unknown value
                    return;
            }
        }
    }
}
