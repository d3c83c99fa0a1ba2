/*
 * Byte-sized stage values for a sequenced accessory exchange.
 */
namespace RalnoVan.WiPry.Enums
{
    public enum CommunicationStage : byte
    {
        /// <summary>
        /// Values follow declaration order from zero, so UnsupportedAccessory is 11, and inserting
        /// a member shifts every later number.
        /// </summary>
        DiscoverSending = 0,
        DiscoverSent,
        DiscoverAcknowledged,
        ChallengeResponseSending,
        ChallengeResponseSent,
        ChallengeResponseAcknowledged,
        ChallengeResponseFailed,
        SettingsSending,
        SettingsSent,
        SettingsAcknowledged,
        DataStreamMode,
        UnsupportedAccessory
    };
}
