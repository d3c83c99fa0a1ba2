/*
 * Associates an adapter id byte with packet metadata objects through one static dictionary shared
 * by all callers; setting writes into it, getting reads it back.
 */
using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.Capture.PcapReader.Helpers
{
    public static class PacketMetaDataExtensions
    {
        #region Fields

        private static readonly DateTime _unixDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private static readonly Dictionary<PacketMetaData, byte> _AdapterId =
           new Dictionary<PacketMetaData, byte>();
        #endregion

        #region Methods
        public static void SetAdapterId(this PacketMetaData packet, byte adapterId)
        {
            // Indexer assignment adds or overwrites, so setting twice keeps the last id.
            _AdapterId[packet] = adapterId;
        }

        public static byte GetAdapterId(this PacketMetaData packet)
        {
            byte adapterId;
            var found = _AdapterId.TryGetValue(packet, out adapterId);
            // A packet that was never set yields 0, the same as an explicit id of 0.
            return found ? adapterId : (byte)0;
        }

        #endregion
    }
}
