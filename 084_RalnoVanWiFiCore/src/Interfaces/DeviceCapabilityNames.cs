using System;
using System.Linq;

namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// What a device announces in the information elements of the frame last heard from it
    /// (IEEE 802.11): neighbour reports (11k), BSS transition (11v), fast roaming (11r),
    /// protected management frames (11w) and high throughput. No element, no support.
    /// </summary>
    public static class DeviceCapabilityNames
    {
        private const byte HtCapabilitiesId = 45;
        private const byte RsnId = 48;
        private const byte MobilityDomainId = 54;
        private const byte RmEnabledCapabilitiesId = 70;
        private const byte ExtendedCapabilitiesId = 127;

        extension(IBaseDeviceDetails device)
        {
            /// <summary>RM Enabled Capabilities, bit 1: neighbour report.</summary>
            public bool SupportsNeighborReport() => HasBit(device.Element(RmEnabledCapabilitiesId), 1);

            /// <summary>Extended Capabilities, bit 19: BSS transition.</summary>
            public bool SupportsBssTransition() => HasBit(device.Element(ExtendedCapabilitiesId), 19);

            /// <summary>A Mobility Domain element: fast BSS transition.</summary>
            public bool SupportsFastRoaming() => device.Element(MobilityDomainId) != null;

            /// <summary>RSN capabilities, bit 7: management frame protection capable.</summary>
            public bool SupportsProtectedManagementFrames()
            {
                byte[] rsn = device.Element(RsnId);
                if (rsn == null || rsn.Length < 8)
                {
                    return false;
                }

                // Version (2), group cipher (4), then the pairwise and AKM suite lists.
                int offset = 6;
                for (int list = 0; list < 2; list++)
                {
                    if (offset + 2 > rsn.Length)
                    {
                        return false;
                    }

                    offset += 2 + 4 * BitConverter.ToUInt16(rsn, offset);
                }

                return offset + 2 <= rsn.Length && (rsn[offset] & 0x80) != 0;
            }

            public bool SupportsHighThroughput() => device.Element(HtCapabilitiesId) != null;

            /// <summary>The highest receive MCS index and stream count of the HT capabilities.</summary>
            public HighThroughputInformation GetHighThroughputInformation()
            {
                byte[] ht = device.Element(HtCapabilitiesId);
                var information = new HighThroughputInformation();
                if (ht == null || ht.Length < 7)
                {
                    return information;
                }

                // The supported MCS set starts at byte 3; one byte of MCS bits per spatial stream.
                for (int stream = 0; stream < 4 && 3 + stream < ht.Length; stream++)
                {
                    byte mcs = ht[3 + stream];
                    if (mcs == 0)
                    {
                        continue;
                    }

                    information.MaxSpatialStreams = stream + 1;
                    information.MaxMCS = stream * 8 + Enumerable.Range(0, 8).Last(bit => (mcs & (1 << bit)) != 0);
                }

                return information;
            }

            /// <summary>The body of the first element with the given identifier, or null.</summary>
            private byte[] Element(byte id)
            {
                byte[] elements = device.InformationElementBytes;
                for (int offset = 0; elements != null && offset + 2 <= elements.Length; offset += 2 + elements[offset + 1])
                {
                    int length = elements[offset + 1];
                    if (offset + 2 + length > elements.Length)
                    {
                        break;
                    }

                    if (elements[offset] == id)
                    {
                        byte[] body = new byte[length];
                        Array.Copy(elements, offset + 2, body, 0, length);
                        return body;
                    }
                }

                return null;
            }
        }

        private static bool HasBit(byte[] element, int bit) =>
            element != null && bit / 8 < element.Length && (element[bit / 8] & (1 << (bit % 8))) != 0;
    }

    /// <summary>
    /// A device's high throughput (802.11n) receive limits.
    /// </summary>
    public class HighThroughputInformation
    {
        public int MaxMCS { get; set; }

        public int MaxSpatialStreams { get; set; }
    }
}
