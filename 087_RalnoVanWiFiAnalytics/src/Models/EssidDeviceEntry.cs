/*
 * Holds one timestamped pairing of a client device with an IEssidDetails record; the constructor
 * fills all three properties, and public setters let callers replace any of them afterward.
 */
using RalnoVan.WiFi.Core.Interfaces;
using System;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.WiFiAnalytics.Models
{
    public class EssidDeviceEntry
    {
        public DateTime ItsTimestamp { get; set; }

        public IClientDetails ItsClientDevice { get; set; }

        public IEssidDetails ItsEssidDetails { get; set; }
        
        public EssidDeviceEntry(DateTime timestamp, IClientDetails clientDevice, IEssidDetails essidDetails)
        {
            ItsTimestamp = timestamp;
            ItsClientDevice = clientDevice;
            ItsEssidDetails = essidDetails;
        }
    }
}
