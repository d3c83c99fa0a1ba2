using System;

namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// Each event owns one bit, so events combine in one int.
    /// </summary>
    [Flags]
    public enum WiFiEvents
    {
        /// <summary>
        /// HasFlag(None) is always true, since None is 0.
        /// </summary>
        None = 0,
        Associated = 1 << 0,
        Roamed = 1 << 1,
        Beamforming = 1 << 2,
        SpectrumPowerReport = 1 << 3,
        NeighborReport = 1 << 4,
        SecurityHandshake = 1 << 5,
        ClientDiscovered = 1 << 6,
        Disassociated = 1 << 7,
        TargetedProbeRequest = 1 << 8,
        WildcardProbeRequest = 1 << 9,
        Reassociated = 1 << 10,
        Successful8021X = 1 << 11,
        Failed8021X = 1 << 12,
        SuccessfulWPA = 1 << 13,
        FailedConnection = 1 << 14,
        AssumedRoam = 1 << 15,
        AssumedSuccessfullWPA = 1 << 16,
        InadequateSignalStrength = 1 << 17,
        ChannelAirtimeExceeds = 1 << 18,
        ExcessiveApRetries = 1 << 19,
        HighChannelOverlap = 1 << 20,
        ClientsRoamToTwoGHz = 1 << 21,
        SuccessfulConnection = 1 << 22,          // does not imply finishing association
        /// <summary>
        /// Bits 0 to 23 are used; 1 &lt;&lt; 31 would make the value negative.
        /// </summary>
        AssumedSuccessfulConnection = 1 << 23,    // does not imply finishing association

        // Names the network list converters use for the flags above.
        BeamformingReport = Beamforming,
        PowerReport = SpectrumPowerReport,
        ProbeRequest = TargetedProbeRequest,
        SuccessfulWpaEnterprise = Successful8021X,
        FailedWpaEnterprise = Failed8021X,
        SuccessfulWpa = SuccessfulWPA,
        AssumedSucessfulWPA = AssumedSuccessfullWPA,
        HighOtaRetransmission = ChannelAirtimeExceeds,
        ExcessiveRetries = ExcessiveApRetries,
        HighRoamToTwoPointFour = ClientsRoamToTwoGHz,
    }

    /// <summary>
    /// Not flags; these values are used one at a time.
    /// </summary>
    public enum WiFiEventTypes
    {
        None,
        Channel,
        Network,
        Bssid,
        Client,
        ClientDetails,
    }
}
