/*
 * Static channel collections shared by every ChannelFactory instance. They cover lists split into
 * ISM, non-ISM, 2.4 GHz and all channels, a plain list of channel numbers, an unclassified region
 * label, and DFS channel sets by width. None of the fields is readonly, so a reassignment is seen
 * by all users.
 */
using System.Collections.Generic;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Services
{
    public partial class ChannelFactory
    {
        private static List<Channel> ItsNonIsmChannelCollection;
        private static List<Channel> ItsIsmChannelCollection;
        private static List<Channel> ItsTwoPointFourGhzChannelCollection;
        private static List<Channel> ItsAllChannelCollection;
        private static string ItsUnclassifiedRegionLabel;
        private static List<uint> ItsChannels;

        /// <summary>
        /// The DFS sets are IEnumerable rather than lists; if one holds a deferred query, each
        /// enumeration reruns it.
        /// </summary>
        private static IEnumerable<Channel> ItsEighty20WidthDFSChannelSet;
        private static IEnumerable<Channel> ItsFourty20WidthDFSChannelSet;
        private static IEnumerable<Channel> itsTwenty20WidthDFSChannelSet;
        private static IEnumerable<Channel> ItsAllDfsChannelSet;
    }
}
