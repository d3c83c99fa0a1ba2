using System;

namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// The older names the View menu (049 ViewMenuLoaderService) reads an opened capture's first and
    /// last packet times by.
    /// </summary>
    public static class PcapReaderServiceNames
    {
        extension(IPcapReaderService pcapReaderService)
        {
            public DateTime TimeOfFirstFrame()
            {
                return pcapReaderService.ItsPacketStartTime;
            }

            public DateTime TimeOfLastFrame()
            {
                return pcapReaderService.ItsPacketEndTime;
            }
        }
    }
}
