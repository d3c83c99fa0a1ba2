/*
 * Contract for reading a packet capture file: set its data source, read or stop parsing a file,
 * and query the start and end times of its packets.
 */
using System;

using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFi.Core.Interfaces
{
    public interface IPcapReaderService
    {
        bool ItsInitializedFlag { get; }

        DateTime ItsPacketStartTime { get; }
        DateTime ItsPacketEndTime { get; }

        void SetDataSourceInfo(DataSourceInfo dataSourceInfo);
        void ReadFile(string fileName);
        void StopParsingFile();
    }
}
