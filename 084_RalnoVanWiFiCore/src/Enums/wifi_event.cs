using System;

namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// Each event owns one bit, so events combine in one int.
    /// </summary>
    [Flags]
    public enum WiFiEvents : long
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
        Client5G2GRoamEvent = ClientsRoamToTwoGHz,
        ClientRoam = Roamed,
        Disconnection = Disassociated,

        // Network and capture events the event graph and the event lists (066) name, on bits of
        // their own past the client actions (the enum is a long for them).
        BssidAdded = 1L << 24,
        BssidRemoved = 1L << 25,
        BssidMissingEvent = 1L << 26,
        BssidChannelWidthHigherEvent = 1L << 27,
        BssidAuthWeakenedEvent = 1L << 28,
        EssidAdded = 1L << 29,
        EssidRemoved = 1L << 30,
        EssidMissingEvent = 1L << 31,
        DeauthenticationFlood = 1L << 32,
        DisassociationFlood = 1L << 33,
        CaptureBoundaryRangeEvents = 1L << 34,
        SweepDevicePacketProcess = 1L << 35,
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

        // The event graph's (066) names for the kinds above, and the sweep device's events
        EssidEvent = Network,
        BSSIDEvent = Bssid,
        ClientEvent = Client,
        SweepDeviceEvent = 6,
    }
}
