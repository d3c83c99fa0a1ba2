/*
 * Holds a maximum amplitude as both a dBm value and an RSSI integer.
 */
using System;

namespace RalnoVan.Controller
{
    public class AmplitudeDefinition
    {
        public float ItsMaxDbm { get; set; }
        public Int32 ItsMaxRssi { get; set; }
    }
}
