/*
 * Tracks the progress of a command exchange with the device. Most commands step through sending,
 * waiting and acked states, and the challenge response can also fail.
 */
namespace RalnoVan.WiPry.Enums
{
    public enum CommandState : byte
    {
        DiscoverSending,
        DiscoverWaiting,
        DiscoverAcked,

        ChallengeResponseSending,
        ChallengeResponseWaiting,
        ChallengeResponseAcked,
        ChallengeResponseFailed,

        SettingsSending,
        SettingsWaiting,
        SettingsAcked,

        SpectrumStartSending,
        SpectrumStartWaiting,
        SpectrumStartAcked,

        StopCmdSending,
        StopCmdWaiting,
        StopCmdAcked,

        /// <summary>
        /// Follows the command states and has no sending, waiting or acked stages of its own.
        /// </summary>
        DataStreamMode
    }
}
