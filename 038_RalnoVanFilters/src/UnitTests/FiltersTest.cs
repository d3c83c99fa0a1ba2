/*
 * Test fixture whose Setup builds, before each test, a fresh list of fourteen sample networks.
 * They mix channels 1, 6 and 7, the security values "WPA-Personal", "Open" and "WPA2-Enterprise",
 * and both network types. Ten entries are on channel 1, three on channel 6 and one on channel 7.
 * Eleven are Infrastructure and three Adhoc. Nine use WPA2-Enterprise, three Open and two
 * WPA-Personal, and every security and network type value matches an option listed by the filter
 * controller. The test and teardown bodies are empty, so no filter is run against this data.
 */
using System.Collections.Generic;
using RalnoVan.WiFi.Enums;
using NUnit.Framework;

namespace RalnoVan.Filters.UnitTests
{
    [TestFixture]
    public class FiltersTest
    {
        /// <summary>
        /// Reassigned by Setup before every test, so changes one test makes to it never reach the
        /// next.
        /// </summary>
        private IList<NetworkData> networks;


        [Test]
        public void ChannelsFilterTest()
        {
        }

        /// <summary>
        /// Runs after each test, pairing with Setup.
        /// </summary>
        [TearDown]
        public void CleanFilters()
        {
        }

        [SetUp]
        public void Setup()
        {
            // All channels fall within 1 to 14, the range the controller uses for its 2.4 GHz band
            // option, and none falls within the 5 GHz range 36 to 165.
            networks = new List<NetworkData>
                           {
                               new NetworkData
                                   {
                                       // The SSID "GUEST" appears twice, with different channels,
                                       // vendors and network types. One vendor string is shared by
                                       // ten entries.
                                       Ssid = "Key Design Websites",
                                       Channel = 6,
                                       Vendor = "NETGEAR",
                                       Security = "WPA-Personal",
                                       NetworkType = NetworkType.Infrastructure
                                   },
                               new NetworkData
                                   {
                                       Ssid = "GUEST",
                                       Channel = 1,
                                       Vendor = "Cisco Systems",
                                       Security = "Open",
                                       NetworkType = NetworkType.Infrastructure
                                   },
                               new NetworkData
                                   {
                                       Ssid = "IBOL",
                                       Channel = 1,
                                       Vendor = "Cisco Systems",
                                       Security = "WPA2-Enterprise",
                                       NetworkType = NetworkType.Infrastructure
                                   },
                               new NetworkData
                                   {
                                       Ssid = "IPELS",
                                       Channel = 1,
                                       Vendor = "Cisco Systems",
                                       Security = "WPA2-Enterprise",
                                       NetworkType = NetworkType.Infrastructure
                                   },
                               new NetworkData
                                   {
                                       Ssid = "ICOA",
                                       Channel = 1,
                                       Vendor = "Cisco Systems",
                                       Security = "WPA2-Enterprise",
                                       NetworkType = NetworkType.Infrastructure
                                   },
                               new NetworkData
                                   {
                                       Ssid = "IBD",
                                       Channel = 1,
                                       Vendor = "Cisco Systems",
                                       Security = "WPA2-Enterprise",
                                       NetworkType = NetworkType.Infrastructure
                                   },
                               new NetworkData
                                   {
                                       Ssid = "BOM",
                                       Channel = 1,
                                       Vendor = "Cisco Systems",
                                       Security = "WPA2-Enterprise",
                                       NetworkType = NetworkType.Infrastructure
                                   },
                               new NetworkData
                                   {
                                       Ssid = "IBN",
                                       Channel = 1,
                                       Vendor = "Cisco Systems",
                                       Security = "WPA2-Enterprise",
                                       NetworkType = NetworkType.Infrastructure
                                   },
                               new NetworkData
                                   {
                                       Ssid = "admin",
                                       Channel = 1,
                                       Vendor = "Cisco Systems",
                                       Security = "WPA2-Enterprise",
                                       NetworkType = NetworkType.Infrastructure
                                   },
                               new NetworkData
                                   {
                                       Ssid = "IPC-Eagle",
                                       Channel = 1,
                                       Vendor = "Cisco Systems",
                                       Security = "WPA2-Enterprise",
                                       NetworkType = NetworkType.Infrastructure
                                   },
                               new NetworkData
                                   {
                                       Ssid = "OSC",
                                       Channel = 1,
                                       Vendor = "Cisco Systems",
                                       Security = "WPA2-Enterprise",
                                       NetworkType = NetworkType.Infrastructure
                                   },
                               new NetworkData
                                   {
                                       Ssid = "GUEST",
                                       Channel = 6,
                                       Vendor = "NETGEAR",
                                       Security = "Open",
                                       NetworkType = NetworkType.Adhoc
                                   },
                               new NetworkData
                                   {
                                       Ssid = "5THCONFL",
                                       Channel = 6,
                                       Vendor = "Actiontect Electronics, Inc",
                                       Security = "Open",
                                       NetworkType = NetworkType.Adhoc
                                   },
                               new NetworkData
                                   {
                                       Ssid = "PUBLIC",
                                       Channel = 7,
                                       Vendor = "Cisco-Linksys, LLC",
                                       Security = "WPA-Personal",
                                       NetworkType = NetworkType.Adhoc
                                   }
                           };
        }
    }
}
